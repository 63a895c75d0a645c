// Stand-in for Unity's UnityEngine.AssetBundleCreateRequest (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	// The asynchronous load of an asset bundle (see AssetBundle.LoadFromFileAsync).
	public class AssetBundleCreateRequest : AsyncOperation
	{
		private readonly string m_Path;

		internal AssetBundleCreateRequest(string path)
		{
			m_Path = path;
		}

		// The loaded bundle once done; null when the folder does not exist.
		public AssetBundle assetBundle { get; private set; }

		internal override void Execute()
		{
			assetBundle = AssetBundle.LoadFromFile(m_Path);
		}
	}
}
