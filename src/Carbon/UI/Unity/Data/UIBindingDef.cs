using System.Collections.Generic;

using UnityEngine;

using Carbon.Core;
using Carbon.UI.Unity.Legacy;
using System;

namespace Carbon.UI.Unity
{
    /// <summary>
    /// One serialized binding entry. ModelPropertyName must be set through the property so that the
    /// cached ModelProperty Name matches the string.
    /// </summary>
    [System.Serializable]
    public class UIComponentBindingDef
    {
        public UIComponentBindingDef()
        {
        }

        public UIComponentBindingDef(LegacyBindingDef def)
        {
            Type = def.Type;
            // To force the hashing needed for Names we call setter within here.
            ModelPropertyName = def.ModelPropertyName;
            ViewPropertyName = def.ViewPropertyName;
            DataConverterName = def.DataConverterName;
            FunctionHandlerName = def.FunctionHandlerName;
            MethodName = def.MethodName;
            ActionEventType = def.ActionEventType;
            // When MethodParameters is null, the comparison x < null is false, so the loop is
            // skipped and the list stays empty.
            for (int x = 0; x < def.MethodParameters?.Count; ++x)
                MethodParameters.Add(def.MethodParameters[x]);
        }

        public UIComponentBindingDef(UIComponentBindingDef toClone)
        {
            Type = toClone.Type;
            // To force the hashing needed for Names we call setter within here.
            ModelPropertyName = toClone.ModelPropertyName;
            ViewPropertyName = toClone.ViewPropertyName;
            DataConverterName = toClone.DataConverterName;
            FunctionHandlerName = toClone.FunctionHandlerName;
            MethodName = toClone.MethodName;
            ActionEventType = toClone.ActionEventType;
            // Parameter strings are added to this instance's own list, so later edits to the
            // source list do not reach the clone.
            if (toClone.MethodParameters != null)
            {
                for (int x = 0; x < toClone.MethodParameters.Count; ++x)
                    MethodParameters.Add(toClone.MethodParameters[x]);
            }
        }

        //-------------------------------------------------------------------------- PROPS
        /// <summary>
        /// Property added to preserve mNameHashStr entries
        /// </summary>
        public string ModelPropertyName
        {
            get { return m_ModelPropertyName; }
            set
            {
                // To preserve using hashNameStringTable and NameManagerHashStr in UIDataBinder.Initialize()
                m_ModelPropertyName = value;
                // A null name caches Name.Empty instead of being converted. Writing
                // m_ModelPropertyName directly skips this line and leaves ModelProperty holding
                // the old Name.
                mModelPropertyName = value != null ? UIData.StringToName(value) : Name.Empty;
            }
        }

        /// <summary>
        /// Cached string to name property
        /// </summary>
        public Name ModelProperty { get { return mModelPropertyName; } }

        //-------------------------------------------------------------------------- SET
        public UIDataBinding.BindingType Type;

        /// <summary>
        /// Name of the data field we are referencing
        /// </summary>
        public string m_ModelPropertyName;

        /// <summary>
        /// Name of the view property we are referencing
        /// </summary>
        public string ViewPropertyName;

        /// <summary>
        /// Name of the converter we are using
        /// </summary>
        public string DataConverterName;

        /// <summary>
        /// Name of the function handler we are using
        /// </summary>
        public string FunctionHandlerName;

        /// <summary>
        /// Name of the component methods we are referencing
        /// </summary>
        public string MethodName;

        /// <summary>
        /// Parameters that were passed to the method via selectors in the manifest file
        /// </summary>
        public List<string> MethodParameters = new List<string>();

        /// <summary>
        /// If this is an action then this is the event type its's raising
        /// </summary>
        public UIEvent.EventType ActionEventType;

        //-------------------------------------------------------------------------- PRIVATE
        private Name mModelPropertyName = Name.Empty;

        //-------------------------------------------------------------------------- PUBLIC API
        public static UIComponentBindingDef sEmpty = new UIComponentBindingDef();
    }


    /// <summary>
    /// Serialized group of bindings that share one data path and data type.
    /// </summary>
    [System.Serializable]
    public class UIComponentBindingGroupDef : IUIDataBindingDefinition
    {
        public UIComponentBindingGroupDef()
        {
        }

        public UIComponentBindingGroupDef(LegacyBindingGroupDef groupDef)
        {
            // A null legacy group gives an empty group whose path and type are null.
            if (groupDef == null)
                return;

            // These write the fields directly, skipping the DataPath setter, so the split path is
            // built lazily the first time SplitPath is read.
            m_DataPath = groupDef.DataPath;
            m_DataType = groupDef.DataType;
            foreach (LegacyBindingDef bindingDef in groupDef.DataBindings)
            {
                // Null legacy entries are kept as null so that binding indices line up with the
                // legacy list.
                if (bindingDef == null)
                    DataBindings.Add(null);
                else
                    DataBindings.Add(new UIComponentBindingDef(bindingDef));
            }
        }
        
        public UIComponentBindingGroupDef(UIComponentBindingGroupDef toClone)
        {
            if (toClone == null)
                return;

            m_DataPath = toClone.DataPath;
            m_DataType = toClone.DataType;
            foreach (UIComponentBindingDef bindingDef in toClone.DataBindings)
            {
                // Unlike the legacy conversion, a null entry becomes an empty definition, so a
                // clone never holds null bindings.
                if (bindingDef == null)
                    DataBindings.Add(new UIComponentBindingDef());
                else
                    DataBindings.Add(new UIComponentBindingDef(bindingDef));
            }
        }

        //-------------------------------------------------------------------------- PROPS
        /// <summary>
        /// Property added to preserve mNameHashStr entries
        /// </summary>
        public string DataPath
        {
            get { return m_DataPath; }
            set
            {
                // To preserve using hashNameStringTable and NameManagerHashStr in UIDataBinder.Initialize()
                m_DataPath = value; 
                // The setter recomputes the split path eagerly, so SplitPath stays in step with
                // every assignment made through DataPath.
                mSplitPath = UIDataBinder.SplitPath(m_DataPath);
            }
        }

        /// <summary>
        /// Property added to preserve mNameHashStr entries
        /// </summary>
        public string DataType { get { return m_DataType; } set { m_DataType = value; } }

        public string Comments { get; set; }

        public Type BindType { get; set; }

        /// <summary>
        /// Cached split path
        /// </summary>
        public Name[] SplitPath { get { return mSplitPath ?? (mSplitPath = UIDataBinder.SplitPath(m_DataPath)); } }

        //-------------------------------------------------------------------------- SET
        public List<UIComponentBindingDef> DataBindings = new List<UIComponentBindingDef>();
        /// <summary>
        /// Writing this field directly after SplitPath has been read leaves the cached split path
        /// describing the old path.
        /// </summary>
        public string m_DataPath;
        public string m_DataType;

        //-------------------------------------------------------------------------- PRIVATE
        private Name[] mSplitPath = null;

        //-------------------------------------------------------------------------- PUBLIC API
        public static UIComponentBindingGroupDef sEmpty = new UIComponentBindingGroupDef();
    }
}
