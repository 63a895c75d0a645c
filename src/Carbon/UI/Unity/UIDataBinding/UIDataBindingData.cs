/*
 * Runtime list of binding groups for one component, kept in step with the serialized definition it
 * wraps. Each list change is also applied to the definition's DataBindingGroups at the same index,
 * so the two stay aligned. Context, path, type and comments read and write straight through to the
 * definition. The constructor builds one UIDataBindingGroup per stored group definition, and
 * HasBinding searches all groups for a view property.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carbon.Core;
using Carbon.Core.Collections;
using UnityEngine;

namespace Carbon.UI.Unity
{
  public class UIDataBindingData : Collection<UIDataBindingGroup>, IList<UIDataBindingGroup>, IUIDataBinding
  {
    #region Variables
    private UIComponent mOwner;

    /// <summary>
    /// As used by UIDataBindingProcessor.Add: with Inherited, the paths of components with bindings
    /// are prepended while walking up the parents. A component marked Explicit contributes its path
    /// and ends the walk, and GameRoot skips the walk, so the path starts at the root.
    /// </summary>
    public enum ContextType { Inherited = 0, Explicit, GameRoot };

    private static Collection<Name[]> sPropertyList = new Collection<Name[]>(8);

    /// <summary>
    /// Stored in the model def.
    /// </summary>
    private readonly UIComponentDataBinding mDef;

    private static Collection<Name[]> sGroupPropertyList = new Collection<Name[]>(8);

    private static UIDataNode sNode = new UIDataNode(null);
    #endregion
    #region Properties
    public UIComponent Owner
    {
      get { return mOwner; }
      protected set { mOwner = value; }
    }

    public IUIDataBindingDefinition Definition { get { return mDef; } }

    public ContextType Context
    {
      get { return mDef.Context; }
      set { mDef.Context = value; }
    }

    public Type BindType
    {
      get { return mDef.BindType; }
      set { mDef.BindType = value; }
    }

    /// <summary>
    /// Cached list of property paths we're trying to retrieve, so we don't have to allocate as much garbage.
    /// </summary>
    public Name[] SplitPath
    {
      get { return mDef.SplitPath; }
    }

    public string DataType
    {
      get { return mDef.DataType; }
      set { mDef.DataType = value; }
    }

    public string Comments
    {
      get { return mDef.Comments; }
      set { mDef.Comments = value; }
    }

    public string DataPath
    {
      get { return mDef.DataPath; }
      set { mDef.DataPath = value; }
    }
    #endregion
    #region Constructor/Destructors
    /// <summary>
    /// The initial capacity is the definition's group count, or, without one, 0 when playing and 1
    /// in the editor.
    /// </summary>
    public UIDataBindingData(UIComponent component, UIComponentDataBinding def) : 
      base((def != null && def.DataBindingGroups != null) ? def.DataBindingGroups.Count : 
        (Application.isPlaying ? 0 : 1))
    {
      Owner = component;

      // Without a definition, play mode shares sEmpty while the editor gets a fresh instance, so
      // edits made there do not land in the shared empty one.
      mDef = def != null ? def :
        (Application.isPlaying ? UIComponentDataBinding.sEmpty : new UIComponentDataBinding());

      foreach (var groupDef in mDef.DataBindingGroups)
        base.Add(new UIDataBindingGroup(component, groupDef));
    }
    #endregion
    #region Collection Wrappers
    public UIDataBindingGroup this[int index]
    {
      get { return base[index]; }
      // A null group stores a null definition so the indices stay matched.
      set { base[index] = value; mDef.DataBindingGroups[index] = value != null ? value.GroupDefinition : null; }
    }
    public void Insert(int index, UIDataBindingGroup item)
    {
      base.Insert(index, item);
      mDef.DataBindingGroups.Insert(index, item != null ? item.GroupDefinition : null);
    }
    public void RemoveAt(int index)
    {
      base.RemoveAt(index);
      mDef.DataBindingGroups.RemoveAt(index);
    }
    /// <summary>
    /// Declared with new, so calls made through a base collection reference reach the base Add and
    /// leave the definition unchanged.
    /// </summary>
    public new void Add(UIDataBindingGroup item)
    {
      base.Add(item);
      mDef.DataBindingGroups.Add(item != null ? item.GroupDefinition : null);
    }
    public new void Clear()
    {
      base.Clear();
      mDef.DataBindingGroups.Clear();
    }
    public new bool Remove(UIDataBindingGroup item)
    {
      bool found = false;
      int index = IndexOf(item);
      if ((index >= 0) && (index < Count))
      {
        // Goes through RemoveAt so the definition entry at the same index is removed as well.
        RemoveAt(index);
        found = true;
      }
      return found;
    }
    public bool HasBinding(string propertyName)
    {
      // Null groups are skipped; the first group holding a binding for the view property ends the
      // search.
      foreach (var bindingGroup in this)
      {
        if (bindingGroup != null)
        {
          if (bindingGroup.HasBinding(propertyName))
            return true;
        }
      }
      return false;
    }
    #endregion
  }
}
