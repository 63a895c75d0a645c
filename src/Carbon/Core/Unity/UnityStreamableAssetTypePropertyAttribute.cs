using System;

namespace Carbon.Core.Unity
{
	/// <summary>
	/// Marks a StreamableAssetDescriptor field with the asset file extensions (";"-separated, e.g. ".prefab;") and
	/// the asset type that the editor may assign to it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class UnityStreamableAssetTypePropertyAttribute : Attribute
	{
		private readonly string mExtensions;
		private readonly Type mAssetType;

		public UnityStreamableAssetTypePropertyAttribute(string extensions, Type assetType)
		{
			mExtensions = extensions ?? String.Empty;
			mAssetType = assetType;
		}

		public string Extensions
		{
			get { return mExtensions; }
		}

		public Type AssetType
		{
			get { return mAssetType; }
		}
	}
}
