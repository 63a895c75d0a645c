using System;
using System.Collections.Generic;
using UnityEngine;

namespace Carbon.Core
{
	/// <summary>
	/// Names an asset that is streamed from an asset bundle: the bundle to load and the asset's path inside it.
	/// The default value (<see cref="kNoAsset"/>) names no asset.
	/// </summary>
	[Serializable]
	public struct StreamableAssetDescriptor : IEquatable<StreamableAssetDescriptor>
	{
		public static readonly StreamableAssetDescriptor kNoAsset = default(StreamableAssetDescriptor);

		public static readonly IEqualityComparer<StreamableAssetDescriptor> kDefaultComparer = EqualityComparer<StreamableAssetDescriptor>.Default;

		[SerializeField]
		private string m_AssetBundleToLoad;

		[SerializeField]
		private string m_PathToAssetInBundle;

		public StreamableAssetDescriptor(string assetBundleToLoad, string pathToAssetInBundle)
		{
			m_AssetBundleToLoad = assetBundleToLoad;
			m_PathToAssetInBundle = pathToAssetInBundle;
		}

		public string AssetBundleToLoad
		{
			get { return m_AssetBundleToLoad ?? String.Empty; }
		}

		public string PathToAssetInBundle
		{
			get { return m_PathToAssetInBundle ?? String.Empty; }
		}

		/// <summary>
		/// True when a bundle is named; the asset path may still be empty (callers check it separately).
		/// </summary>
		public bool IsValid()
		{
			return !String.IsNullOrEmpty(m_AssetBundleToLoad);
		}

		public bool Equals(StreamableAssetDescriptor other)
		{
			return AssetBundleToLoad == other.AssetBundleToLoad && PathToAssetInBundle == other.PathToAssetInBundle;
		}

		public override bool Equals(object obj)
		{
			return obj is StreamableAssetDescriptor && Equals((StreamableAssetDescriptor)obj);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(AssetBundleToLoad, PathToAssetInBundle);
		}
	}
}
