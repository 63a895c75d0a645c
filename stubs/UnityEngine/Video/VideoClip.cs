// Stand-in for Unity's UnityEngine.Video.VideoClip (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.Video
{
	// A video's picture size and length in seconds; no pictures are kept.
	public sealed class VideoClip : Object
	{
		// Stand-in only: what a new clip (or one loaded from a bundle) is.
		public VideoClip()
			: this(640, 360, 1.0)
		{
		}

		// Stand-in only.
		public VideoClip(uint width, uint height, double length)
		{
			this.width = width;
			this.height = height;
			this.length = length;
		}

		public uint width { get; }
		public uint height { get; }
		public double length { get; }
	}
}
