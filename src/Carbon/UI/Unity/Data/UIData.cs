/*
 * Base class for bindable UI data. Its constructor builds a typed self reference and one UIDataRef
 * for each public [DataBindable] reference or nested-data field, all keyed by Name so that paths
 * resolve through GetProperty. Change tracking uses a revision counter and two static dirty
 * stacks: SetDirty raises the revision and queues the object once, and UpdateProperties drains the
 * active stack and calls Update on each entry. AddReference and RemoveReference keep a count and
 * report every change through OnReferencesChanged. Static helpers use reflection to list and look
 * up the bindable fields, event handlers and methods of a data type.
 */
namespace Carbon.UI.Unity
{
    using Carbon.Core;
    using Carbon.Core.Collections;

    using System;
    using System.Collections.Generic;
    using System.Reflection;

    using UnityEngine;

    public abstract class UIData
    {
        /// <summary>
        /// This is the starting capacity of each dirty stack. A Stack grows past it when needed.
        /// </summary>
        private const int kMaxUpdateCount = 10000;

        /// <summary>
        /// In path evaluation the self path names the object itself and the parent path moves to
        /// its parent.
        /// </summary>
        public static readonly Name kSelfPath = StringToName(".");
        public static readonly Name kParentPath = StringToName("..");

        private const int kDefaultProviderCapacity = 5;

        public static Name StringToName(string value)
        {
            return new Name(value);
        }

        /// <summary>
        /// The active index is switched before draining. Objects that call SetDirty during Update,
        /// StayDirty ones included, therefore land on the other stack and wait for the next call
        /// instead of looping here. For example, with index 0, sDirty[0] is drained and new pushes
        /// go to sDirty[1].
        /// </summary>
        public static void UpdateProperties()
        {
            Stack<UIData> activeList = sDirty[sActiveDirtyList];
            sActiveDirtyList = (sActiveDirtyList + 1) % 2;

            while (activeList.Count > 0)
            {
                UIData dataValue = activeList.Pop();

                // Set the owners dirty flag to false as we're about to
                // flush the dirty state through the owner
                dataValue.IsDirty = false;
                dataValue.Update();

                // Make sure that owners that require constant updates
                // get re-added to the dirty list for consistent sampling
                if (dataValue.StayDirty)
                {
                    dataValue.SetDirty();
                }
            }
        }

        /// <summary>
        /// For a generic UIDataRef field this returns the type argument, and for any other tagged
        /// field it returns the field type. It returns the type itself for the self path and null
        /// when nothing matches.
        /// </summary>
        public static Type GetPropertyType(Type type, string name)
        {
            foreach (FieldInfo info in type.GetAttributeTaggedFields<DataBindableAttribute>(BindingFlags.Instance | BindingFlags.Public))
            {
                if (info.Name == name)
                {
                    if (ReflectionTypeHelpers.GetType<UIDataRef>.kType.IsAssignableFrom(info.FieldType))
                    {
                        Type[] types = info.FieldType.GetGenericArguments();
                        if (types.Length > 0)
                        {
                            return types[0];
                        }
                    }
                    return info.FieldType;
                }
            }

            return name == kSelfPath.ToString() ? type : null;
        }

        /// <summary>
        /// Appends to result without clearing it, and always adds the self path first.
        /// </summary>
        public static void GetPropertyNames(Type type, ref Collection<Name> result)
        {
            result.Add(kSelfPath);
            foreach (FieldInfo info in type.GetAttributeTaggedFields<DataBindableAttribute>(BindingFlags.Instance | BindingFlags.Public))
            {
                result.Add(StringToName(info.Name));
            }
        }

        private static Type kUIEventType = typeof(UIEvent);
        public static void GetEventHandlerNames(Type type, ref Collection<string> result)
        {
            foreach (MethodInfo info in type.GetAttributeTaggedMethods<DataEventAttribute>(BindingFlags.Instance | BindingFlags.Public))
            {
                ParameterInfo[] parameters = info.GetParameters();

                if (parameters == null || parameters.Length < 1)
                    continue;

                // A method is kept only when its first parameter type is UIEvent or a class
                // UIEvent derives from, so a UIEvent can be passed to it.
                if (kUIEventType != parameters[0].ParameterType && !kUIEventType.IsSubclassOf(parameters[0].ParameterType))
                    continue;

                result.Add(info.Name);
            }
        }

        /// <summary>
        /// Returns the first tagged method with that name, or null if there is none.
        /// </summary>
        public static MethodInfo GetEventHandlerInfo(Type type, string name)
        {
            // NOTE: this isn't like reflection caching and will be slow
            foreach (MethodInfo info in type.GetAttributeTaggedMethods<DataEventAttribute>(BindingFlags.Instance | BindingFlags.Public))
            {
                if (info.Name == name)
                    return info;
            }
            return null;
        }

        public static void GetMethodNames(Type type, ref Collection<string> result)
        {
            foreach (MethodInfo info in type.GetAttributeTaggedMethods<DataMethodAttribute>(BindingFlags.Instance | BindingFlags.Public))
            {
                result.Add(info.Name);
            }
        }

        public static MethodInfo GetMethodInfo(Type type, string name)
        {
            // NOTE: this isn't like reflection caching and will be slow
            foreach (MethodInfo info in type.GetAttributeTaggedMethods<DataMethodAttribute>(BindingFlags.Instance | BindingFlags.Public))
            {
                if (info.Name == name)
                    return info;
            }
            return null;
        }

        /// <summary>
        /// Starts at 1. UpdateDataVersion keeps it within 1 to 65535, so it is never 0.
        /// </summary>
        protected int mDataRevision = 1;
        protected string mTypeName;

        protected static int sActiveDirtyList = 0;
        /// <summary>
        /// One stack receives SetDirty pushes while UpdateProperties drains the other.
        /// </summary>
        protected static readonly Stack<UIData>[] sDirty = { new Stack<UIData>(kMaxUpdateCount), new Stack<UIData>(kMaxUpdateCount) };

        private static readonly Type kDataReferenceType = typeof(UIDataRef<>);
        // NOTE: used to keep track of the number of objects that points to this reference instance
        protected int mReferenceCount;

        /// <summary>
        /// A reused one-element argument array, so building a closed generic type allocates no new
        /// array. It is reset to null afterwards.
        /// </summary>
        private static readonly Type[] sMakeGenericTypeParamsScratchpad = new Type[1];

        /// <summary>
        /// With genericArg set, dataType is closed over it, for example UIDataRef&lt;&gt; with a
        /// data type; otherwise dataType is instantiated as given. Activator needs a parameterless
        /// constructor.
        /// </summary>
        private static object CreateDataInstance(Type dataType, Type genericArg = null)
        {
            Type type = dataType;
            if (dataType != null && genericArg != null)
            {
                sMakeGenericTypeParamsScratchpad[0] = genericArg;
                type = dataType.GetGenericType(sMakeGenericTypeParamsScratchpad);
                sMakeGenericTypeParamsScratchpad[0] = null;
            }

            return Activator.CreateInstance(type);
        }

        public int DataRevision
        {
            get
            {
                return mDataRevision;
            }
        }

        public UIDataRef Self { get; protected set; }

        protected Dictionary<Name, UIDataRef> mPropertyReferences = new Dictionary<Name, UIDataRef>();

        protected UIData()
        {
            // Self is a UIDataRef closed over the runtime type, not the declared base type.
            Self = CreateDataInstance(kDataReferenceType, GetType()) as UIDataRef;
            Self.Initialize(this);

            mPropertyReferences.Add(kSelfPath, Self);

            foreach (FieldInfo info in GetType().GetAttributeTaggedFields<DataBindableAttribute>(BindingFlags.Instance | BindingFlags.Public))
            {
                UIDataRef reference = null;

                // A reference field gets a fresh instance that is written into the field, named
                // after it and parented to Self.
                if (ReflectionTypeHelpers.GetType<UIDataRef>.kType.IsAssignableFrom(info.FieldType))
                {
                    // it's a data reference
                    reference = CreateDataInstance(info.FieldType) as UIDataRef;
                    reference.Name = StringToName(info.Name);
                    reference.Parent = Self;

                    info.SetValue(this, reference);
                }
                else if (ReflectionTypeHelpers.GetType<UIData>.kType.IsAssignableFrom(info.FieldType))
                {
                    // it's a nested data object
                    UIData propertyData = info.GetValue(this) as UIData;
                    if (propertyData == null)
                    {
                        propertyData = CreateDataInstance(info.FieldType) as UIData;
                        info.SetValue(this, propertyData);
                    }

                    propertyData.Self.Parent = Self;

                    reference = CreateDataInstance(kDataReferenceType, info.FieldType) as UIDataRef;
                    reference.Name = StringToName(info.Name);
                    reference.Parent = Self;

                    reference.Initialize(propertyData);
                }

                if (reference != null)
                {
                    // Dictionary.Add throws if two entries produce the same Name.
                    mPropertyReferences.Add(reference.Name, reference);
                }
            }

            // This runs in the base constructor, so every new object is queued for the next
            // UpdateProperties before any derived constructor body runs.
            SetDirty();
        }

        public UIDataRef GetProperty(string name)
        {
            return GetProperty(StringToName(name));
        }

        /// <summary>
        /// Returns null when no property with that name was registered.
        /// </summary>
        public UIDataRef GetProperty(Name name)
        {
            UIDataRef propertyValue;
            mPropertyReferences.TryGetValue(name, out propertyValue);
            return propertyValue;
        }

        public void AddReference(UIDataRef dataRef)
        {
            mReferenceCount++;
            if (OnReferencesChanged != null)
            {
                OnReferencesChanged(this);
            }
        }

        public void RemoveReference(UIDataRef dataRef)
        {
            // Clamped at zero, so extra removals cannot drive the count negative.
            mReferenceCount = mReferenceCount > 0 ? mReferenceCount - 1 : 0;
            if (OnReferencesChanged != null)
            {
                OnReferencesChanged(this);
            }
        }

        public Action<UIData> OnReferencesChanged;

        public bool IsReferenced()
        {
            return mReferenceCount > 0;
        }

        /// <summary>
        /// The revision is raised only after OnUpdate runs, and only when CheckShouldUpdate allows
        /// it.
        /// </summary>
        private void Update()
        {
            if (CheckShouldUpdate())
            {
                OnUpdate();

                // This data structure has been updated to the latest revision
                UpdateDataVersion();
            }
        }

        // NOTE: RTTI
        public virtual Type Type
        {
            get
            {
                return GetType();
            }
        }

        private bool mStayDirty;
        /// <summary>
        /// Setting it to true queues the object at once, and UpdateProperties then queues it again
        /// after each update.
        /// </summary>
        protected bool StayDirty
        {
            get
            {
                return mStayDirty;
            }
            set
            {
                mStayDirty = value;
                if (value)
                {
                    SetDirty();
                }
            }
        }

        public bool IsDirty { get; protected set; }
        /// <summary>
        /// The revision rises on every call, but the object is pushed at most once until
        /// UpdateProperties clears IsDirty.
        /// </summary>
        protected void SetDirty()
        {
            // Mark the data cache value as dirty
            UpdateDataVersion();

            // Mark this provider instance as dirty
            if (IsDirty == false)
            {
                sDirty[sActiveDirtyList].Push(this);
                IsDirty = true;
            }
        }

        public abstract bool HasValue { get; }
        protected virtual bool CheckShouldUpdate()
        {
            return HasValue;
        }

        protected void UpdateDataVersion()
        {
            // NOTE: How many data objects will have update versions more than 65535?
            mDataRevision = (mDataRevision % UInt16.MaxValue) + 1;
        }

        protected abstract UIDataProfileSampleNames ProfileSampleNames { get; }

        protected virtual void OnConnect()
        {
        }

        protected virtual void OnDisconnect()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        public virtual string GetValueAsString()
        {
            return String.Empty;
        }
    }
}
