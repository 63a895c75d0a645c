namespace Carbon.Presentation.Unity
{
	/// <summary>
	/// The game's input service. Panels bind to it (IUse&lt;InputService&gt;) but call nothing on it.
	/// </summary>
	public class InputService
	{
	}
}
