namespace Carbon.Core.Pipeline
{
	/// <summary>
	/// The service that answers questions about the current level's metadata; the UI only holds a reference to it.
	/// </summary>
	public interface ILevelMetadataService
	{
	}
}
