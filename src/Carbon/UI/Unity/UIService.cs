/*
 * A single process-wide instance that holds service references, relays subtitle events and pairs
 * components with the registrars for their type. Adding either a component or a registrar replays
 * the other side's current members, so a registrar sees every component whatever the order of
 * calls. A category is created when first needed and dropped once both its sets are empty.
 * LoadAsset keeps a per-descriptor load count for types that have a count table, and
 * UnloadUnusedAssets unloads textures whose count is zero.
 */
using System;
using System.Collections.Generic;
using Carbon.Attributes;
using Carbon.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using Name = Carbon.Core.Name;
using Carbon.Core.Unity;
using Carbon.Localization.Core;
using Carbon.Core.Pipeline;

namespace Carbon.UI.Unity {
    public class UIService {

        public AssetBundleManager         AssetBundleManager;
        public IAttributeDatabase         AttributeDB;
        public LocalizationService        LocalizationService;
        public ILevelMetadataService      LevelMetadataService;

        /// <summary>
        /// Starts with an empty handler so PostSubtitleEvent can invoke it without a null check
        /// when nothing is subscribed.
        /// </summary>
        public event UITriggerSubtitle    OnUITriggerSubtitle = (a, i) => { };

        public void PostSubtitleEvent(string locID, bool show) {
            OnUITriggerSubtitle(locID, show);
        }

        #region Registries

        public static UIService Instance {
            get { return sInstance; }
        }

        /// <summary>
        /// Holds both sides for one component type. HashSet Add and Remove return false on
        /// duplicates and on missing entries, so repeated calls notify no one twice.
        /// </summary>
        class RegistryCategory<TComponent> where TComponent : class {
            readonly HashSet<IComponentRegistrar <TComponent>> mRegistrars = new HashSet<IComponentRegistrar <TComponent>>();
            readonly HashSet<TComponent>     mComponents = new HashSet<TComponent>();

            public bool Empty {
                get { return mRegistrars.Count == 0 && mComponents.Count == 0; }
            }

            public void AddComponent (TComponent component) {
                if (!mComponents.Add (component))
                    return;

                foreach (var registrar in mRegistrars)
                    registrar.Register (component);
            }

            public void RemoveComponent(TComponent component) {
                if (!mComponents.Remove(component))
                    return;

                foreach (var registrar in mRegistrars)
                    registrar.Unregister (component);
            }

            public void AddRegistrar (IComponentRegistrar<TComponent> registrar) {
                if (!mRegistrars.Add (registrar))
                    return;

                // Replays existing components to a new registrar; if three components were
                // registered first, it gets three Register calls here.
                foreach (var component in mComponents)
                    registrar.Register (component);
            }

            public void RemoveRegistrar(IComponentRegistrar<TComponent> registrar) {
                if (!mRegistrars.Remove(registrar))
                    return;

                // A removed registrar is told to Unregister every current component, so it keeps
                // nothing from this category.
                foreach (var component in mComponents)
                    registrar.Unregister (component);
            }

        }

        /// <summary>
        /// Categories of different generic types share one dictionary by being stored as object;
        /// GetCategory casts them back by their key type.
        /// </summary>
        readonly Dictionary<Type, object>          mRegistry = new Dictionary<Type, object>();
        /// <summary>
        /// Per asset type, maps each descriptor to its outstanding load count.
        /// </summary>
        readonly Dictionary<Type, Dictionary<StreamableAssetDescriptor, int>> mAssetReferenceCount = new Dictionary<Type, Dictionary<StreamableAssetDescriptor, int>>();

        static readonly UIService                  sInstance = new UIService();

        private UIService() {
            // Only Texture gets a count table, so LoadAsset returns null for every other T, and
            // UnloadUnusedAssets can index Texture directly.
            mAssetReferenceCount.Add(ReflectionTypeHelpers.GetType<Texture>.kType, new Dictionary<StreamableAssetDescriptor, int>(StreamableAssetDescriptor.kDefaultComparer));
        }

        public void AddRegistrar<TComponent>(IComponentRegistrar<TComponent> registrar) where TComponent : class {
            GetCategory<TComponent>(true).AddRegistrar(registrar);
        }

        public void RemoveRegistrar<TComponent>(IComponentRegistrar<TComponent> registrar) where TComponent : class {
            var category = GetCategory<TComponent> (false);
            if (category == null)
                return;
            category.RemoveRegistrar (registrar);
            // Dropping an empty category keeps the registry free of unused types; a later Register
            // or AddRegistrar recreates it.
            if (category.Empty)
                mRegistry.Remove (ReflectionTypeHelpers.GetType<TComponent>.kType);
        }

        public void Register<TComponent>(TComponent component) where TComponent : class {
            GetCategory<TComponent>(true).AddComponent(component);
        }

        public void Unregister<TComponent>(TComponent component) where TComponent : class {
            var category = GetCategory<TComponent>(false);
            if (category == null)
                return;
            category.RemoveComponent(component);
            if (category.Empty)
                mRegistry.Remove (ReflectionTypeHelpers.GetType<TComponent>.kType);
        }
        #endregion

        #region AssetManager Delegates

        public T LoadAsset<T>(StreamableAssetDescriptor sad) where T : UnityEngine.Object {
            if (AssetBundleManager == null)
                return null;

            if (!sad.IsValid())
                return null;

            Dictionary<StreamableAssetDescriptor, int> assetCount;
            // Looks up the exact type of T, so a type other than Texture has no table here and
            // yields null before any load.
            if (!mAssetReferenceCount.TryGetValue(ReflectionTypeHelpers.GetType<T>.kType, out assetCount)) {
                return null;
            }

            int count;
            // A descriptor with no entry leaves count at 0, so the first load stores 1 and a
            // second stores 2. The count is raised before the blocking load runs.
            assetCount.TryGetValue(sad, out count);
            ++count;
            assetCount[sad] = count;

            return AssetBundleManager.LoadAssetBlocking<T>(sad);
        }

        public void UnloadAsset<T>(StreamableAssetDescriptor sad) where T : UnityEngine.Object {
            Dictionary<StreamableAssetDescriptor, int> assetCount;
            if (!mAssetReferenceCount.TryGetValue(ReflectionTypeHelpers.GetType<T>.kType, out assetCount)) {
                return;
            }

            int count;
            // Only descriptors already counted are decremented, with no lower bound; loading once
            // and unloading twice leaves -1, which the zero test in UnloadUnusedAssets skips.
            if (assetCount.TryGetValue(sad, out count)) {
                --count;
                assetCount[sad] = count;
            }
        }

        /// <summary>
        /// Entries at zero are unloaded but stay in the table, so they are passed to UnloadAsset
        /// again on later calls until loaded again.
        /// </summary>
        public void UnloadUnusedAssets() {
            var textures = mAssetReferenceCount[ReflectionTypeHelpers.GetType<Texture>.kType];
            foreach (var assetKvp in textures) {
                if (assetKvp.Value == 0) {
                    AssetBundleManager.UnloadAsset<Texture>(assetKvp.Key);
                }
            }
        }

        #endregion

        /// <summary>
        /// With createIfNotExist false this returns null, so the remove paths exit without creating
        /// an empty category.
        /// </summary>
        RegistryCategory<TComponent> GetCategory<TComponent>(bool createIfNotExist) where TComponent : class {
            var type = ReflectionTypeHelpers.GetType<TComponent>.kType;
            object result;
            if (mRegistry.TryGetValue(type, out result))
                return (RegistryCategory<TComponent>) result;
            if (createIfNotExist) {
                var category = new RegistryCategory<TComponent>();
                mRegistry.Add(type, category);
                return category;
            }
            return null;
        }
    }
}
