namespace Carbon.Core.Events
{
	/// <summary>
	/// Base of the engine's event objects.
	/// </summary>
	public abstract class EventBase
	{
	}
}
