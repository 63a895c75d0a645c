using System;

namespace Carbon.Core
{
	/// <summary>
	/// Channel-tagged logging, written through the host's UnityEngine.Debug.
	/// </summary>
	public static class Log
	{
		/// <summary>
		/// A named log channel; the name prefixes every message written to it.
		/// </summary>
		public sealed class Channel
		{
			public static readonly Channel UI = new Channel("UI");

			private readonly string mName;

			public Channel(string name)
			{
				mName = name;
			}

			public string Name
			{
				get { return mName; }
			}
		}

		public static void Exception(Channel channel, Exception exception)
		{
			UnityEngine.Debug.LogError(String.Format("[{0}] {1}", channel.Name, exception));
		}
	}
}
