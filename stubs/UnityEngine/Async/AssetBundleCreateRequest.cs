// Stand-in for Unity's UnityEngine.AssetBundleCreateRequest (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	/// <summary>The asynchronous load of an asset bundle (see <see cref="AssetBundle.LoadFromFileAsync"/>).</summary>
	public class AssetBundleCreateRequest : AsyncOperation
	{
		private readonly string m_Path;
		private AssetBundle m_AssetBundle;

		internal AssetBundleCreateRequest(string path)
		{
			m_Path = path;
		}

		/// <summary>
		/// The loaded bundle, or null when the folder does not exist. Read before the load has finished, it finishes
		/// the load at once (as Unity does), raising <see cref="AsyncOperation.completed"/>.
		/// </summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (!isDone)
				{
					Complete();
				}
				return m_AssetBundle;
			}
		}

		internal override void Execute()
		{
			m_AssetBundle = AssetBundle.LoadFromFile(m_Path);
		}
	}
}
