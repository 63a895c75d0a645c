namespace Carbon.Core.Unity
{
	/// <summary>
	/// How long a loaded asset bundle is meant to stay loaded.
	/// </summary>
	public enum BundleLifetime
	{
		UntilSceneUnload,
	}
}
