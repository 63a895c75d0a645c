using System;
using System.Collections.Generic;
using Carbon.Core.IO;
using UnityEngine;

namespace Carbon.Core.Unity
{
	/// <summary>
	/// Loads asset bundles from <see cref="Application.streamingAssetsPath"/> (bundle "name" is
	/// streamingAssetsPath/name, a folder in this build) and the assets inside them. Each bundle is loaded once and
	/// kept; each asset is loaded once per asset type and handed out again until <see cref="UnloadAsset{T}"/> lets it go.
	/// </summary>
	public class AssetBundleManager
	{
		private readonly Dictionary<string, LoadedBundle> mBundles = new Dictionary<string, LoadedBundle>(StringComparer.Ordinal);
		private readonly Dictionary<string, BundleLoadHandle> mPendingLoads = new Dictionary<string, BundleLoadHandle>(StringComparer.Ordinal);
		private readonly Dictionary<AssetKey, UnityEngine.Object> mLoadedAssets = new Dictionary<AssetKey, UnityEngine.Object>();

		public bool IsBundleLoaded(string bundleName)
		{
			LoadedBundle loaded;
			return !String.IsNullOrEmpty(bundleName) && mBundles.TryGetValue(bundleName, out loaded) && loaded.Bundle != null;
		}

		/// <summary>
		/// Starts loading the bundle (or joins the load already under way). The returned handle's OnDone callbacks run
		/// when the bundle has loaded, which is during a later frame; at once if the bundle is already loaded.
		/// </summary>
		public BundleLoadHandle LoadBundleAsync(string bundleName, BundleLifetime lifetime)
		{
			CheckBundleName(bundleName);
			CheckLifetime(lifetime);

			LoadedBundle loaded;
			if (mBundles.TryGetValue(bundleName, out loaded) && loaded.Bundle != null)
			{
				return new BundleLoadHandle(bundleName, loaded.Bundle);
			}

			BundleLoadHandle pending;
			if (mPendingLoads.TryGetValue(bundleName, out pending))
			{
				return pending;
			}

			BundleLoadHandle handle = new BundleLoadHandle(bundleName);
			mPendingLoads.Add(bundleName, handle);

			AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(GetBundlePath(bundleName));
			request.completed += (operation) => HandleBundleLoaded(bundleName, lifetime, handle, request);
			return handle;
		}

		/// <summary>
		/// Loads the asset the descriptor names as a T, loading its bundle first (synchronously) if it is not loaded.
		/// Null when the descriptor names no asset, or the bundle or the asset cannot be found.
		/// </summary>
		public T LoadAssetBlocking<T>(StreamableAssetDescriptor descriptor) where T : UnityEngine.Object
		{
			if (!descriptor.IsValid())
			{
				return null;
			}

			AssetKey key = new AssetKey(ReflectionTypeHelpers.GetType<T>.kType, descriptor);
			UnityEngine.Object cached;
			if (mLoadedAssets.TryGetValue(key, out cached))
			{
				if (cached != null)
				{
					return (T)cached;
				}
				// Destroyed since it was loaded: load it again
				mLoadedAssets.Remove(key);
			}

			AssetBundle bundle = GetOrLoadBundleBlocking(descriptor.AssetBundleToLoad);
			if (bundle == null)
			{
				return null;
			}

			T asset = bundle.LoadAsset<T>(descriptor.PathToAssetInBundle);
			if (asset == null)
			{
				UnityEngine.Debug.LogWarning(String.Format("[AssetBundleManager] No {0} '{1}' in bundle '{2}'",
					ReflectionTypeHelpers.GetType<T>.kType.Name, descriptor.PathToAssetInBundle, descriptor.AssetBundleToLoad));
				return null;
			}

			mLoadedAssets[key] = asset;
			return asset;
		}

		/// <summary>
		/// Lets go of the T loaded for the descriptor and destroys it; the next LoadAssetBlocking loads it afresh.
		/// Does nothing when no such asset is loaded.
		/// </summary>
		public void UnloadAsset<T>(StreamableAssetDescriptor descriptor)
		{
			AssetKey key = new AssetKey(ReflectionTypeHelpers.GetType<T>.kType, descriptor);
			UnityEngine.Object asset;
			if (mLoadedAssets.Remove(key, out asset) && asset != null)
			{
				UnityEngine.Object.Destroy(asset);
			}
		}

		private AssetBundle GetOrLoadBundleBlocking(string bundleName)
		{
			LoadedBundle loaded;
			if (mBundles.TryGetValue(bundleName, out loaded) && loaded.Bundle != null)
			{
				return loaded.Bundle;
			}

			string path = GetBundlePath(bundleName);
			AssetBundle bundle = AssetBundle.LoadFromFile(path);
			if (bundle == null)
			{
				UnityEngine.Debug.LogError(String.Format("[AssetBundleManager] Could not load asset bundle '{0}' from {1}", bundleName, path));
				return null;
			}

			mBundles[bundleName] = new LoadedBundle(bundle, BundleLifetime.UntilSceneUnload);
			return bundle;
		}

		private void HandleBundleLoaded(string bundleName, BundleLifetime lifetime, BundleLoadHandle handle, AssetBundleCreateRequest request)
		{
			BundleLoadHandle pending;
			if (mPendingLoads.TryGetValue(bundleName, out pending) && pending == handle)
			{
				mPendingLoads.Remove(bundleName);
			}

			AssetBundle bundle = request.assetBundle;
			LoadedBundle loaded;
			if (mBundles.TryGetValue(bundleName, out loaded) && loaded.Bundle != null)
			{
				// Loaded synchronously (LoadAssetBlocking) while this load was under way: keep the first copy
				if (bundle != null && bundle != loaded.Bundle)
				{
					bundle.Unload(false);
				}
				bundle = loaded.Bundle;
			}
			else if (bundle != null)
			{
				mBundles[bundleName] = new LoadedBundle(bundle, lifetime);
			}

			if (bundle == null)
			{
				UnityEngine.Debug.LogError(String.Format("[AssetBundleManager] Could not load asset bundle '{0}' from {1}", bundleName, GetBundlePath(bundleName)));
				handle.Fail();
				return;
			}

			handle.Complete(bundle);
		}

		private static string GetBundlePath(string bundleName)
		{
			return PathCompat.Combine(Application.streamingAssetsPath, bundleName);
		}

		private static void CheckBundleName(string bundleName)
		{
			if (String.IsNullOrEmpty(bundleName))
			{
				throw new ArgumentException("An asset bundle name is required", "bundleName");
			}
		}

		private static void CheckLifetime(BundleLifetime lifetime)
		{
			if (!Enum.IsDefined(typeof(BundleLifetime), lifetime))
			{
				throw new ArgumentOutOfRangeException("lifetime");
			}
		}

		private sealed class LoadedBundle
		{
			public readonly AssetBundle Bundle;
			public readonly BundleLifetime Lifetime;

			public LoadedBundle(AssetBundle bundle, BundleLifetime lifetime)
			{
				Bundle = bundle;
				Lifetime = lifetime;
			}
		}

		private struct AssetKey : IEquatable<AssetKey>
		{
			private readonly Type mType;
			private readonly StreamableAssetDescriptor mDescriptor;

			public AssetKey(Type type, StreamableAssetDescriptor descriptor)
			{
				mType = type;
				mDescriptor = descriptor;
			}

			public bool Equals(AssetKey other)
			{
				return mType == other.mType && mDescriptor.Equals(other.mDescriptor);
			}

			public override bool Equals(object obj)
			{
				return obj is AssetKey && Equals((AssetKey)obj);
			}

			public override int GetHashCode()
			{
				return HashCode.Combine(mType, mDescriptor);
			}
		}
	}
}
