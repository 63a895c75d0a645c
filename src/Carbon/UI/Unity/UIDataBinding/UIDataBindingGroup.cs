/*
 * One binding group of a component: a list of UIDataBinding mirrored into the group definition's
 * DataBindings, in the same way the component list mirrors its groups. Update stores the data for
 * this group and, for each binding, runs Setup with the data's runtime type. It then calls Process
 * for each binding whose Setup reports success. Processor holds the processing-tree node the group
 * was added to; UIDataBindingProcessor sets it on Add and clears it on Remove.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carbon.Core;
using Carbon.Core.Collections;
using UnityEngine;

namespace Carbon.UI.Unity
{
  public class UIDataBindingGroup : Collection<UIDataBinding>, IList<UIDataBinding>, IUIDataBinding
  {
    #region Variables
    /// <summary>
    /// Last data passed to Update, possibly null.
    /// </summary>
    private UIData mData;

    readonly UIComponentBindingGroupDef mDef;

    /// <summary>
    /// The currently bound data for the owner
    /// </summary>
    public UIData Data
    {
      get { return mData; }
    }
    #endregion
    #region Definition Accessors
    public UIComponentBindingGroupDef GroupDefinition { get { return mDef; } }
    public IUIDataBindingDefinition Definition { get { return mDef; } }

    public string DataType
    {
      get { return mDef.m_DataType; }
      set { mDef.m_DataType = value; }
    }

    public string DataPath
    {
      get { return mDef.m_DataPath; }
      set { mDef.m_DataPath = value; }
    }

    public Name[] SplitPath
    {
      get { return mDef.SplitPath; }
    }

    public string Comments
    {
      get { return mDef.Comments; }
      set { mDef.Comments = value; }
    }

    public Type BindType
    {
      get { return mDef.BindType; }
      set { mDef.BindType = value; }
    }
    #endregion
    #region Properties
    public UIComponent Owner { get; private set; }

    public UIDataBindingProcessor Processor {get; set;}
    #endregion
    #region Constructor/Destructors
    public UIDataBindingGroup(UIComponent owner, UIComponentBindingGroupDef def):
      base ((def != null && def.DataBindings != null) ? def.DataBindings.Count :
        (Application.isPlaying ? 0 : 1))
    {
      Owner = owner;
      // Same fallback as the component list: the shared sEmpty in play mode, a new definition in
      // the editor.
      mDef = def != null ? def : (Application.isPlaying ?
        UIComponentBindingGroupDef.sEmpty : new UIComponentBindingGroupDef());

      foreach (var dataBindingDef in mDef.DataBindings)
        base.Add(new UIDataBinding(dataBindingDef));
    }
    #endregion
    #region Collection Wrappers
    public UIDataBinding this[int index]
    {
      get { return base[index]; }
      // A null binding stores a null definition so both lists keep the same indices.
      set { base[index] = value; mDef.DataBindings[index] = value != null ? value.Definition : null; }
    }
    public void Insert(int index, UIDataBinding item)
    {
      base.Insert(index, item);
      mDef.DataBindings.Insert(index, item != null ? item.Definition : null);
    }
    public void RemoveAt(int index)
    {
      base.RemoveAt(index);
      mDef.DataBindings.RemoveAt(index);
    }
    /// <summary>
    /// Declared with new, so calls through a base collection reference skip the definition update.
    /// </summary>
    public new void Add(UIDataBinding item)
    {
      base.Add(item);
      mDef.DataBindings.Add(item != null ? item.Definition : null);
    }
    public new void Clear()
    {
      base.Clear();
      mDef.DataBindings.Clear();
    }
    public new bool Remove(UIDataBinding item)
    {
      // Removes through RemoveAt, which drops the matching definition entry too.
      var index = IndexOf(item);
      if ((index >= 0) && (index < Count))
      {
        RemoveAt(index);
        return true;
      }
      return false;
    }
    public bool HasBinding(string propertyName)
    {
      foreach (var binding in this)
      {
        // Matches by view property name only, and null entries are skipped.
        if (binding != null && (binding.ViewPropertyName == propertyName))
          return true;
      }
      return false;
    }
    #endregion
    #region Operations
    public void Update(UIComponent owner, UIData data )
    {
      mData = data;
      // Null data gives a null type. Each binding still gets Setup, and Process with null if Setup
      // succeeds.
      var type = mData != null ? mData.GetType() : null;
      foreach (var binding in this)
      {
        if (binding.Setup(owner,type))
          binding.Process(mData);
      }
    }
    #endregion
  }
}
