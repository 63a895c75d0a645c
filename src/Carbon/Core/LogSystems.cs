namespace Carbon.Core
{
	/// <summary>
	/// The log channels of the engine's systems.
	/// </summary>
	public static class LogSystems
	{
		public static readonly Log.Channel DataBinder = new Log.Channel("DataBinder");
	}
}
