namespace Carbon.Core.Pooling
{
	/// <summary>
	/// An object that is handed out by a pool and goes back to it when released.
	/// </summary>
	public interface IReleasable
	{
		void Release();
	}
}
