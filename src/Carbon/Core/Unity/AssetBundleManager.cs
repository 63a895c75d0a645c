using System;
using System.Collections.Generic;
using Carbon.Core.IO;
using UnityEngine;

namespace Carbon.Core.Unity
{
	/// <summary>
	/// Loads asset bundles from <see cref="Application.streamingAssetsPath"/> and the assets inside them. Each bundle is
	/// loaded once and kept; each asset is loaded once per asset type and handed out again until it is unloaded.
	/// </summary>
	public class AssetBundleManager
	{
		/// <summary>
		/// Bundles are only ever added here, never removed, so a loaded bundle stays cached for the
		/// lifetime of the manager.
		/// </summary>
		private readonly Dictionary<string, AssetBundle> mBundles = new Dictionary<string, AssetBundle>();
		private readonly Dictionary<string, BundleLoadHandle> mPendingLoads = new Dictionary<string, BundleLoadHandle>();
		/// <summary>
		/// The key pairs the requested type with the descriptor, so one asset requested as two
		/// different types is loaded and cached twice.
		/// </summary>
		private readonly Dictionary<(Type, StreamableAssetDescriptor), UnityEngine.Object> mLoadedAssets = new Dictionary<(Type, StreamableAssetDescriptor), UnityEngine.Object>();

		public bool IsBundleLoaded(string bundleName)
		{
			return mBundles.ContainsKey(bundleName);
		}

		// The handle's OnDone callbacks run once the bundle has loaded, during a later frame (at once if it already has); they are
		// given null when it could not be loaded.
		public BundleLoadHandle LoadBundleAsync(string bundleName, BundleLifetime lifetime)
		{
			BundleLoadHandle handle;
			// A request for a bundle that is still loading gets the same handle, so one file load
			// serves every caller.
			if (mPendingLoads.TryGetValue(bundleName, out handle))
			{
				return handle;
			}

			handle = new BundleLoadHandle();
			AssetBundle loaded;
			if (mBundles.TryGetValue(bundleName, out loaded))
			{
				handle.Complete(loaded);
				return handle;
			}

			// Recorded as pending before the load starts, so requests made before it completes
			// join this handle.
			mPendingLoads.Add(bundleName, handle);
			AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(GetBundlePath(bundleName));
			request.completed += (operation) =>
			{
				// Removed before Complete runs, so a callback that asks for the bundle again finds
				// it in mBundles, or starts a new load if this one failed.
				mPendingLoads.Remove(bundleName);
				handle.Complete(GetOrAdd(bundleName, request.assetBundle));
			};
			return handle;
		}

		public T LoadAssetBlocking<T>(StreamableAssetDescriptor descriptor) where T : UnityEngine.Object
		{
			if (!descriptor.IsValid())
			{
				return null;
			}

			(Type, StreamableAssetDescriptor) key = (ReflectionTypeHelpers.GetType<T>.kType, descriptor);
			UnityEngine.Object cached;
			// A cached asset that has since been destroyed compares equal to null under Unity's
			// operator, so it is loaded again.
			if (mLoadedAssets.TryGetValue(key, out cached) && cached != null)
			{
				return (T)cached;
			}

			AssetBundle bundle;
			if (!mBundles.TryGetValue(descriptor.AssetBundleToLoad, out bundle))
			{
				bundle = GetOrAdd(descriptor.AssetBundleToLoad, AssetBundle.LoadFromFile(GetBundlePath(descriptor.AssetBundleToLoad)));
			}

			// When the bundle failed to load, GetOrAdd has already logged it and the caller gets
			// null.
			T asset = bundle != null ? bundle.LoadAsset<T>(descriptor.PathToAssetInBundle) : null;
			if (asset != null)
			{
				// Only found assets are cached, so a missing asset is looked up in the bundle on
				// every call.
				mLoadedAssets[key] = asset;
			}
			return asset;
		}

		public void UnloadAsset<T>(StreamableAssetDescriptor descriptor)
		{
			UnityEngine.Object asset;
			if (mLoadedAssets.Remove((ReflectionTypeHelpers.GetType<T>.kType, descriptor), out asset))
			{
				// Passing true lets an asset object itself be destroyed, so every other holder of
				// the same object loses it too.
				UnityEngine.Object.DestroyImmediate(asset, true);
			}
		}

		// Keeps the first copy of a bundle that was also loaded another way while this load was under way.
		private AssetBundle GetOrAdd(string bundleName, AssetBundle bundle)
		{
			AssetBundle loaded;
			if (mBundles.TryGetValue(bundleName, out loaded))
			{
				return loaded;
			}

			if (bundle == null)
			{
				Debug.LogError(String.Format("[AssetBundleManager] Could not load asset bundle '{0}'", bundleName));
				return null;
			}

			mBundles.Add(bundleName, bundle);
			return bundle;
		}

		private static string GetBundlePath(string bundleName)
		{
			return PathCompat.Combine(Application.streamingAssetsPath, bundleName);
		}
	}
}
