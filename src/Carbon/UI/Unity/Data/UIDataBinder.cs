/*
 * Links UI components to UIData through UIDataNodes. A component with an Explicit binding context
 * owns a node, recorded in mDataMap and mDataNodes, and other bindings register with the nearest
 * explicit ancestor's node or with the root node. Update runs from the camera service's
 * PostCameraMove event. It first flushes dirty data with UIData.UpdateProperties, then updates the
 * root node and each available node, then raises OnDataBinderPostUpdate. GetData climbs the
 * component hierarchy, gathering each binding's path segments, and resolves them from the first
 * node found. Public methods tagged DataConverter supply value conversions.
 */
namespace Carbon.UI.Unity
{
    using Carbon.Attributes;
    using Carbon.Core;
    using Carbon.Core.Collections;
    using Carbon.Core.Services;
    using Carbon.Core.Unity;
    using Carbon.Presentation.Unity;

    using System;
    using System.Collections.Generic;

    using UnityEngine;
    using UnityEngine.Video;

    public class UIDataBinder : IUse<AssetBundleManager>, IUse<CameraService>
    {
        public const string kDelimiter = "/";
        public static char[] kDelimiterChar = new char[] { '/' };

        /// <summary>
        /// Splits on '/' and makes each segment a Name. For example, "a/../b" gives three names,
        /// and "a//b" keeps an empty middle segment. Null or empty input returns an empty array.
        /// </summary>
        internal static Name[] SplitPath(string path)
        {
            if (!String.IsNullOrEmpty(path))
            {
                string[] names = path.Split(kDelimiterChar);
                if (names != null && names.Length > 0)
                {
                    Name[] result = new Name[names.Length];
                    for (int n = 0; n < names.Length; ++n)
                    {
                        result[n] = UIData.StringToName(names[n]);
                    }
                    return result;
                }
            }
            return EmptyArray<Name>.Empty;
        }

        /// <summary>
        /// Shared scratch state for GetData, reused across calls.
        /// </summary>
        private static Collection<Name[]> sPropertyList = new Collection<Name[]>(8);
        private static Collection<Name> sGroupPropertyList = new Collection<Name>(8);
        /// <summary>
        /// GetDataNode overwrites this through its out parameter on every GetData call.
        /// </summary>
        private static UIDataNode sNode = new UIDataNode(null);

        public static UIDataBinder Instance { get; set; }

        private AssetBundleManager mAssetBundleManager;

        public UIData DataRoot
        {
            get
            {
                return mRootNode.Data;
            }
            set
            {
                mRootNode.Data = value;
            }
        }

        private UIDataNode mRootNode = new UIDataNode(null);
        private Dictionary<UIComponent, UIDataNode> mDataMap = new Dictionary<UIComponent, UIDataNode>();
        private Collection<UIDataNode> mDataNodes = new Collection<UIDataNode>();

        public void Register(UIDataBindingData binding)
        {
            // An explicit binding makes sure its owner has a node. The walk below starts at the
            // owner itself and so finds that node.
            if (binding.Context == UIDataBindingData.ContextType.Explicit)
            {
                if (!mDataMap.ContainsKey(binding.Owner))
                {
                    SetData(binding.Owner, null);
                }
            }

            UIComponent entity = binding.Owner;
            UIDataNode node = null;
            // A GameRoot binding skips the walk and goes straight to the root node.
            while (entity != null && binding.Context != UIDataBindingData.ContextType.GameRoot)
            {
                if (entity.HasDataBindings() && entity.DataBindingData.Context == UIDataBindingData.ContextType.Explicit)
                {
                    if (entity.DataNode == null)
                    {
                        // An explicit ancestor that has no node yet gets an empty one created on
                        // demand.
                        SetData(entity, null);
                    }
                    node = entity.DataNode;
                    break;
                }

                entity = entity.ParentComponent;
            }

            if (node != null)
            {
                node.Register(binding);
            }
            else
            {
                mRootNode.Register(binding);
            }
        }

        public void Unregister(UIDataBindingData binding)
        {
            UIComponent entity = binding.Owner;
            UIDataNode node = null;
            // Climbs from the owner to the first explicit component and unregisters from that
            // node, or from the root if none is found.
            while (entity != null)
            {
                if (entity.HasDataBindings() && entity.DataBindingData.Context == UIDataBindingData.ContextType.Explicit)
                {
                    node = entity.DataNode;
                    break;
                }

                entity = entity.ParentComponent;
            }

            if (node != null)
            {
                node.Unregister(binding);
            }
            else
            {
                mRootNode.Unregister(binding);
            }

            // The owner's own node, if any, is forgotten and detached after unregistering.
            mDataNodes.Remove(binding.Owner.DataNode);
            mDataMap.Remove(binding.Owner);
            binding.Owner.DataNode = null;
        }

        /// <summary>
        /// Only forgets the tracked nodes. Components keep their DataNode references, and the root
        /// node is untouched.
        /// </summary>
        public void Clear()
        {
            mDataMap.Clear();
            mDataNodes.Clear();
        }

        public void SetData(UIComponent component, UIData data)
        {
            UIDataNode node;
            if (mDataMap.TryGetValue(component, out node))
            {
                // The Data setter reprocesses bindings, so it runs only when the data actually
                // changes.
                if (node.Data != data)
                {
                    node.Data = data;
                }
            }
            else
            {
                // A new node is created even for null data and processes at once if data is
                // present.
                component.DataNode = new UIDataNode(data);
                mDataMap.Add(component, component.DataNode);
                mDataNodes.Add(component.DataNode);
            }
        }

        public void ClearData(UIComponent component)
        {
            UIDataNode node;
            if (mDataMap.TryGetValue(component, out node))
            {
                mDataMap.Remove(component);
                mDataNodes.Remove(node);
                component.DataNode = null;
            }
        }

        /// <summary>
        /// Climbs toward the root and inserts each binding's path at the front, so the gathered
        /// path runs from the outermost ancestor down. For example, if child C has path x and
        /// parent P has a node and path y, the result is [y, x] taken from P's node. The climb
        /// stops at the first node found or at a GameRoot context and falls back to the root node.
        /// </summary>
        public void GetDataNode(UIComponent component, out UIDataNode node, Collection<Name[]> path)
        {
            node = null;
            for (UIComponent componentTracker = component; componentTracker != null; componentTracker = componentTracker.ParentComponent)
            {
                bool useRootNode = false;
                if (componentTracker.HasDataBindings())
                {
                    if (componentTracker.DataBindingData.SplitPath != null &&
                        componentTracker.DataBindingData.SplitPath.Length > 0)
                    {
                        path.Insert(0, componentTracker.DataBindingData.SplitPath);
                    }

                    if (componentTracker.DataBindingData.Context == UIDataBindingData.ContextType.GameRoot)
                        useRootNode = true;
                }

                node = useRootNode ? mRootNode : componentTracker.DataNode;
                if (node != null)
                    break;
            }

            if (node == null)
            {
                node = mRootNode;
            }
        }

        /// <summary>
        /// Clears the shared path list each call and returns null if any step fails to resolve.
        /// </summary>
        public UIData GetData(UIComponent component)
        {
            sPropertyList.Clear();
            GetDataNode(component, out sNode, sPropertyList);
            return sNode.EvaluatePath(sPropertyList);
        }

        public void Update()
        {
            // Dirty data is flushed first so that nodes process the latest values in the same
            // pass.
            UIData.UpdateProperties();
            mRootNode.Update();
            for (int n = 0; n < mDataNodes.Count; ++n)
            {
                // Nodes marked unavailable are skipped. The root node is always updated.
                if (mDataNodes[n].AvailableToProcess)
                {
                    mDataNodes[n].Update();
                }
            }

            OnDataBinderPostUpdate();
        }

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event DataBinderPostUpdate OnDataBinderPostUpdate = () => { };
        /// <summary>
        /// Returns false without bindings and true only if every binding group has a processor. No
        /// groups also gives true.
        /// </summary>
        public bool IsComponentActive(UIComponent component)
        {
            if (!component.HasDataBindings())
            {
                return false;
            }

            bool result = true;
            foreach (UIDataBindingGroup group in component.DataBindingData)
            {
                if (group.Processor == null)
                {
                    result = false;
                }
            }

            return result;
        }

        void IUse<AssetBundleManager>.Bind(AssetBundleManager service)
        {
            mAssetBundleManager = service;
        }

        void IUse<AssetBundleManager>.Unbind(AssetBundleManager service)
        {
            mAssetBundleManager = null;
        }

        void IUse<CameraService>.Bind(CameraService service)
        {
            // Ties data-binding updates to each camera move.
            service.PostCameraMove += PostLateUpdate;
        }

        void IUse<CameraService>.Unbind(CameraService service)
        {
            service.PostCameraMove -= PostLateUpdate;
        }

        private void PostLateUpdate(UnityEngine.Camera unityCamera)
        {
            try
            {
                Update();
            }
            catch (Exception e)
            {
                Log.Exception(LogSystems.DataBinder, e);
            }
        }

        ////////////////////////
        // Default Converters
        ////////////////////////
        [DataConverter]
        public void None()
        {
        }

        [DataConverter]
        public string AsString()
        {
            return String.Empty;
        }

        /// <summary>
        /// For example, 4 becomes "5".
        /// </summary>
        [DataConverter]
        public string IntAddOneToString(int input)
        {
            ++input;
            return input.ToString();
        }

        [DataConverter]
        public bool Negate(bool input)
        {
            return !input;
        }

        [DataConverter]
        public UnityEngine.Texture ConvertToTexture(StreamableAssetDescriptor input)
        {
            return null;
        }

        [DataConverter]
        public UnityEngine.Video.VideoClip ConvertToVideo(StreamableAssetDescriptor input)
        {
            // Invalid descriptors give null. Valid ones are loaded synchronously through the asset
            // bundle manager, which must be bound first.
            if (!input.IsValid())
            {
                return null;
            }
            return mAssetBundleManager.LoadAssetBlocking<VideoClip>(input);
        }

        [DataConverter]
        public bool IsNullOrEmpty(string input)
        {
            return String.IsNullOrEmpty(input);
        }

        [DataConverter]
        public bool IsNotNullOrEmpty(string input)
        {
            return !String.IsNullOrEmpty(input);
        }

        [DataConverter]
        public bool IsZero(int input)
        {
            return input == 0;
        }

        [DataConverter]
        public bool IsZeroF(float input)
        {
            return input == 0f;
        }

        [DataConverter]
        public bool IsGreaterThanZeroF(float input)
        {
            return input > 0f;
        }

        [DataConverter]
        public bool IsGreaterThanZeroI(int input)
        {
            return input > 0;
        }

        [DataConverter]
        public bool IsLessThanZeroI(int input)
        {
            return input < 0;
        }

        [DataConverter]
        public string IntToString(int input)
        {
            return input.ToString();
        }

        [DataConverter]
        public int StringToInt(string input)
        {
            // Null or unparsable input yields -1, the same result as the text "-1".
            int result = -1;
            if (!Int32.TryParse(input, out result))
            {
                result = -1;
            }
            return result;
        }

        [DataConverter]
        public string RangeToString(Range range)
        {
            // A Max of 0 or float.MaxValue is treated as having no upper bound, so only Current is
            // shown. For example, Current 3 with Max 10 gives "3/10".
            if (range.Max == 0f || range.Max == Single.MaxValue)
            {
                return range.Current.ToString();
            }
            return range.Current.ToString() + "/" + range.Max.ToString();
        }

        [DataConverter]
        public string RangeToRangeString(Range range)
        {
            // Equal ends show a single number, for example "5"; otherwise the result reads like
            // "3-5".
            if (range.Current == range.Max)
            {
                return range.Current.ToString();
            }
            return range.Current.ToString() + "-" + range.Max.ToString();
        }

        [DataConverter]
        public float RangeToFloat(Range range)
        {
            // Guards the division. For example, 5 of 20 gives 0.25.
            if (range.Max == 0f)
            {
                return 0f;
            }
            return range.Current / range.Max;
        }

        [DataConverter]
        public int FloatToInt(float input)
        {
            // Convert.ToInt32 rounds half to even, so 2.5 gives 2 and 3.5 gives 4, and it throws
            // when out of int range.
            return Convert.ToInt32(input);
        }

        [DataConverter]
        public string FloatToString(float input)
        {
            // Rounds to a whole number, for example 2.6 gives "3".
            return String.Format("{0:0}", input);
        }

        [DataConverter]
        public string FloatToPercentString(float input)
        {
            // Scales by 100 and rounds, for example 0.256 gives "26%".
            return Math.Round(input * 100f).ToString() + "%";
        }

        [DataConverter]
        public string FloatToDetailedString(float input)
        {
            // Values below 1, negative ones included, keep one decimal, for example 0.5 gives
            // "0.5". Larger values are rounded whole, for example 12.4 gives "12".
            if (input < 1f)
            {
                return String.Format("{0:0.0}", input);
            }
            return String.Format("{0:0}", input);
        }

        [DataConverter]
        public string FloatToSingleDecimalString(float input)
        {
            // The optional digit drops a zero decimal, so 2.0 gives "2" while 2.5 gives "2.5".
            return String.Format("{0:0.#}", input);
        }

        [DataConverter]
        public float BoolToFloat(bool input)
        {
            if (!input)
            {
                return 0f;
            }
            return 1f;
        }

        [DataConverter]
        public float InverseBoolToFloat(bool input)
        {
            if (!input)
            {
                return 1f;
            }
            return 0f;
        }

        [DataConverter]
        public int BoolToInt(bool input)
        {
            if (!input)
            {
                return 0;
            }
            return 1;
        }

        [DataConverter]
        public string EnumToString(Enum input)
        {
            return input.ToString();
        }

        [DataConverter]
        public bool IsAssetValid(StreamableAssetDescriptor descriptor)
        {
            // Both a valid descriptor and a non-empty bundle path are required. IsAssetInvalid is
            // the exact negation of this.
            return descriptor.IsValid() && !String.IsNullOrEmpty(descriptor.PathToAssetInBundle);
        }

        [DataConverter]
        public bool IsAssetInvalid(StreamableAssetDescriptor descriptor)
        {
            return !descriptor.IsValid() || String.IsNullOrEmpty(descriptor.PathToAssetInBundle);
        }

        [DataConverter]
        public string ConvertToReplaySpeed(float input)
        {
            // For example, 1.5 gives "1.5x".
            return String.Format("{0}x", input);
        }
    }
}
