/*
 * Serializable data-binding definitions in three levels: a definition holds groups, and each group
 * holds individual bindings that name a model property, a view property, a converter and an
 * optional handler method with parameters. Assigning DataPath splits it once through
 * UIDataBinder.SplitPath and caches the Name segments that SplitPath returns. The JsonIgnore
 * attributes keep BindType and SplitPath out of LitJson reads and writes, so only the path string
 * is stored and its split form is rebuilt whenever DataPath is assigned.
 */
using System;
using System.Collections.Generic;
using Carbon.Core;
using LitJson;

namespace Carbon.UI.Unity.Legacy {
    public class LegacyBindingDefinition : IUIDataBindingDefinition {
        /// <summary>
        /// A single shared instance; since its members are settable, any change to it is seen by
        /// every user of sEmpty.
        /// </summary>
        public static readonly LegacyBindingDefinition sEmpty = new LegacyBindingDefinition();

        public String DataType { get; set; }
        public String Comments { get; set; }

        [JsonIgnore(JsonIgnore.ToJson | JsonIgnore.FromJson)]
        public System.Type BindType { get; set; }

        [JsonIgnore(JsonIgnore.ToJson | JsonIgnore.FromJson)]
        public Name[] SplitPath { get { return mSplitPath; } }

        public string DataPath {
            get { return mCurrentDataPath; }
            set {
                mCurrentDataPath = value;
                // SplitPath is null until DataPath is assigned at least once.
                mSplitPath = UIDataBinder.SplitPath( mCurrentDataPath );
            }
        }

        public UIDataBindingData.ContextType           Context;
        public List<LegacyBindingGroupDef>             DataBindingGroups = new List<LegacyBindingGroupDef>();

        Name[]                                         mSplitPath;
        string                                         mCurrentDataPath;
    }

    public class LegacyBindingGroupDef : IUIDataBindingDefinition {
        public static readonly LegacyBindingGroupDef sEmpty = new LegacyBindingGroupDef();

        public List<LegacyBindingDef>   DataBindings = new List<LegacyBindingDef>();
        /// <summary>
        /// Starts as the empty string, but mSplitPath is still null until DataPath is assigned, so
        /// a fresh group's SplitPath is null.
        /// </summary>
        string                          mCurrentDataPath = string.Empty;
        Name[]                          mSplitPath;

        public string DataPath {
            get { return mCurrentDataPath; }
            set {
                mCurrentDataPath = value;
                mSplitPath = UIDataBinder.SplitPath(mCurrentDataPath);
            }
        }

        public String DataType { get; set; }
        public String Comments { get; set; }

        [JsonIgnore(JsonIgnore.ToJson | JsonIgnore.FromJson)]
        public System.Type BindType { get; set; }

        [JsonIgnore(JsonIgnore.ToJson | JsonIgnore.FromJson)]
        public Name[] SplitPath { get { return mSplitPath; } }
    }

    public class LegacyBindingDef {
        public static readonly LegacyBindingDef sEmpty = new LegacyBindingDef();

        public UIDataBinding.BindingType        Type;             // This identifies to the 'binder' what type of data is stored

        public string ModelPropertyName {
            get { return mModelPropertyName.ToString(); }
            // Stored as a Name, so a read returns the Name's ToString form rather than the exact
            // string that was assigned.
            set { mModelPropertyName = UIData.StringToName(value); }
        }

        Name                                    mModelPropertyName = Name.Empty;
        public string                           ViewPropertyName = string.Empty; // Name of the UI component being manipulated
        public string                           DataConverterName = string.Empty; // Name of the specific data converter to use

        public string                           FunctionHandlerName = string.Empty;// The name of the handler for this data source
        public string                           MethodName = string.Empty; // The name of the method to call
        /// <summary>
        /// Has no initializer, so it is null unless assigned.
        /// </summary>
        public List<string>                     MethodParameters;

        public UIEvent.EventType                ActionEventType; // The event to respond to

        [JsonIgnore(JsonIgnore.ToJson | JsonIgnore.FromJson)]
        public Name ModelProperty { get { return mModelPropertyName; } }
    }
}
