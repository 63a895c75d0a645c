/*
 * Serializable binding definition stored for a component: an ID, a data type name, a context, a
 * data path, comments and a list of binding group definitions. The data path is also cached in
 * split form for the binding processor. The constructors copy either from a legacy definition or
 * from another instance, creating a new group definition for each source group.
 */
using System;
using System.Collections.Generic;
using Carbon.Core;
using Carbon.UI.Unity.Legacy;
using UnityEngine;

namespace Carbon.UI.Unity
{
  /// <summary>
  /// This is a serializable class meant for storing in the data controller
  /// </summary>
  [Serializable]
  public class UIComponentDataBinding : IUIDataBindingDefinition
  {
    #region Variables
    public string BindingID;

    public string m_DataType;
    public UIDataBindingData.ContextType Context;
    public string m_DataPath;
    public string m_Comments;
    public List<UIComponentBindingGroupDef> DataBindingGroups = new List<UIComponentBindingGroupDef>();

    /// <summary>
    /// Shared instance used by UIDataBindingData when it is given no definition at play time.
    /// </summary>
    public static UIComponentDataBinding sEmpty = new UIComponentDataBinding();

    private Name[] mSplitPath;
    #endregion
    #region Properties
    public string DataPath
    {
      get { return m_DataPath; }
      // The setter refreshes the split-path cache. m_DataPath is a public field, so direct writes
      // skip this, and SplitPath then computes the cache lazily while it is still null.
      set { m_DataPath = value; mSplitPath = UIDataBinder.SplitPath(m_DataPath); }
    }
    public string DataType { get { return m_DataType; } set { m_DataType = value; } }
    public string Comments { get { return m_Comments; } set { m_Comments = value; } }

    public Type BindType { get; set; }

    /// <summary>
    /// Cached list of property paths we're trying to retrieve, so we don't have to allocate as much garbage.
    /// </summary>
    public Name[] SplitPath
    {
      get { return mSplitPath ?? (mSplitPath = UIDataBinder.SplitPath(m_DataPath)); }
    }
    #endregion
    #region Constructor/Destructors
    public UIComponentDataBinding(string bindingID, LegacyBindingDefinition definition)
    {
      BindingID = bindingID;
      m_DataType = definition.DataType;
      Context = definition.Context;
      // Assigned through the property so mSplitPath is built right away.
      DataPath = definition.DataPath;
      m_Comments = definition.Comments;

      foreach (var group in definition.DataBindingGroups)
      {
        DataBindingGroups.Add(new UIComponentBindingGroupDef(group));
      }
    }

    public UIComponentDataBinding(string bindingID, UIComponentDataBinding toClone)
    {
      BindingID = bindingID;
      m_DataType = toClone.DataType;
      Context = toClone.Context;
      // BindType is not copied; the clone starts with it null.
      DataPath = toClone.DataPath;
      m_Comments = toClone.Comments;

      foreach (var group in toClone.DataBindingGroups)
      {
        DataBindingGroups.Add(new UIComponentBindingGroupDef(group));
      }
    }

    /// <summary>
    /// Keeps the source's BindingID.
    /// </summary>
    public UIComponentDataBinding(UIComponentDataBinding toClone):this(toClone.BindingID, toClone) { }
    public UIComponentDataBinding(){ }
    #endregion
    #region Operation
    public bool IsValid()
    {
      // Only the ID decides validity, so an instance from the parameterless constructor, like
      // sEmpty, is invalid.
      return !string.IsNullOrEmpty(BindingID);
    }
    #endregion
  }
}
