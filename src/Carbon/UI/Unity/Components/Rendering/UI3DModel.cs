/*
 * Shows a prefab model from an asset bundle as a child of this object and swaps it whenever the
 * bound ModelAsset changes. AttemptLoadModel removes any current instance and loads the bundle
 * asynchronously if it is not loaded yet. LoadModel then instantiates the prefab and copies this
 * object's layer onto the whole hierarchy. The bundle manager is set by Bind and cleared by
 * Unbind, and it must be bound before a valid asset is loaded. SetUp and TearDown load and unload
 * the model, and the component stays registered with UIService while enabled.
 */
using Carbon.Attributes;
using Carbon.Core;
using Carbon.Core.Services;
using Carbon.Core.Unity;
using UnityEngine;

namespace Carbon.UI.Unity
{
    public class UI3DModel : UIComponent, ISetUp, IUse<AssetBundleManager>
    {
        #region Fields

        protected GameObject mLoadedModel;
        [SerializeField][UnityStreamableAssetTypeProperty(".prefab;", typeof(Object))]
        private StreamableAssetDescriptor m_ModelAsset = StreamableAssetDescriptor.kNoAsset;

        #endregion

        #region Properties

        private AssetBundleManager mBundleManager;


        [DataBindable]
        public StreamableAssetDescriptor ModelAsset
        {
            get { return m_ModelAsset; }
            // On an inactive object the setter only records the new descriptor. Loading waits for
            // a later AttemptLoadModel call, such as the one from SetUp.
            set
            {
                if (!m_ModelAsset.Equals(value))
                {
                    if (m_ModelAsset.IsValid())
                    {
                        UnloadModel();
                    }

                    m_ModelAsset = value;
                    
                    if(gameObject.activeInHierarchy)
                        AttemptLoadModel();
                }
            }
        }

        #endregion

        #region ISetUp

        void ISetUp.SetUp()
        {
            AttemptLoadModel();
        }

        void ISetUp.TearDown()
        {
            UnloadModel();
        }

        #endregion

        #region MonoBehaviour

        protected override void OnEnable()
        {
            base.OnEnable();

            UIService.Instance.Register<UI3DModel>(this);
        }

        protected override void OnDisable()
        {
            UIService.Instance.Unregister<UI3DModel>(this);

            base.OnDisable();
        }

        #endregion

        #region Methods

        private void AttemptLoadModel()
        {
            if (mLoadedModel != null)
            {
                UnloadModel();
            }

            if (m_ModelAsset.IsValid() && gameObject.activeInHierarchy)
            {
                // Ensure bundle is loaded
                if (!mBundleManager.IsBundleLoaded(m_ModelAsset.AssetBundleToLoad))
                {
                    // The descriptor and manager are copied into locals so the callback uses the
                    // values from when the load was requested. LoadModel then drops the result if
                    // ModelAsset has changed in the meantime or a model already exists. A null
                    // bundle loads nothing.
                    var modelAsset = m_ModelAsset;
                    var bundleManager = mBundleManager;
                    mBundleManager.LoadBundleAsync(m_ModelAsset.AssetBundleToLoad, BundleLifetime.UntilSceneUnload).OnDone(
                        (bundle) => { if (bundle != null) LoadModel(modelAsset, bundleManager); });
                }
                else
                {
                    LoadModel(m_ModelAsset, mBundleManager);
                }
            }
        }

        protected virtual void LoadModel(StreamableAssetDescriptor modelAsset, AssetBundleManager bundleManager)
        {
            // Each check rejects a stale or repeated load: an inactive object, an invalid or
            // replaced descriptor, or an instance that is already present.
            if (gameObject.activeInHierarchy && modelAsset.IsValid() && modelAsset.Equals(m_ModelAsset) && mLoadedModel == null)
            {
                var model = bundleManager.LoadAssetBlocking<GameObject>(modelAsset);
                mLoadedModel = Object.Instantiate(model, transform);

                SetLayersRecursive(mLoadedModel.transform, gameObject.layer);
            }
        }

        private void SetLayersRecursive(Transform parent, int layer)
        {
            parent.gameObject.layer = layer;

            foreach (Transform child in parent)
            {
                SetLayersRecursive(child, layer);
            }
        }

        /// <summary>
        /// Clearing the reference after destroying the instance lets a later load pass the
        /// mLoadedModel == null check.
        /// </summary>
        private void UnloadModel()
        {
            if (mLoadedModel != null)
            {
                Object.Destroy(mLoadedModel);
                mLoadedModel = null;
            }
        }

        #endregion

        #region IUse<AssetBundleManager>

        void Core.Services.IUse<Core.Unity.AssetBundleManager>.Bind(Core.Unity.AssetBundleManager service)
        {
            mBundleManager = service;
        }

        void Core.Services.IUse<Core.Unity.AssetBundleManager>.Unbind(Core.Unity.AssetBundleManager service)
        {
            mBundleManager = null;
        }

        #endregion
    }
}
