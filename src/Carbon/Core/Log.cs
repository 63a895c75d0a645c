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
				if (String.IsNullOrEmpty(name))
				{
					throw new ArgumentException("A log channel needs a name", "name");
				}
				mName = name;
			}

			public string Name
			{
				get { return mName; }
			}
		}

		public static void Exception(Channel channel, Exception exception)
		{
			string channelName = channel != null ? channel.Name : "Default";
			string text = exception != null ? exception.ToString() : "(null exception)";
			UnityEngine.Debug.LogError(String.Format("[{0}] {1}", channelName, text));
		}
	}
}
