// Stand-in for Unity's UnityEngine.Video.VideoClip (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.Video
{
	/// <summary>
	/// A video asset: its picture size, length and frame rate (no pictures are kept). All are settable in the
	/// stand-in; a new clip (and a clip loaded from an asset bundle) is 640 x 360, 1 second long, at 30 frames a second.
	/// </summary>
	public sealed class VideoClip : Object
	{
		public const uint kDefaultWidth = 640;
		public const uint kDefaultHeight = 360;
		public const double kDefaultLength = 1.0;
		public const double kDefaultFrameRate = 30.0;

		/// <summary>Stand-in only: a 640 x 360 clip, 1 second long, at 30 frames a second.</summary>
		public VideoClip()
			: this(kDefaultWidth, kDefaultHeight, kDefaultLength)
		{
		}

		/// <summary>Stand-in only: a clip of the given size and length (seconds), at 30 frames a second.</summary>
		public VideoClip(uint width, uint height, double length)
		{
			this.width = width;
			this.height = height;
			this.length = length;
			frameRate = kDefaultFrameRate;
		}

		/// <summary>Picture width in pixels.</summary>
		public uint width { get; set; }

		/// <summary>Picture height in pixels.</summary>
		public uint height { get; set; }

		/// <summary>Length in seconds.</summary>
		public double length { get; set; }

		/// <summary>Frames per second.</summary>
		public double frameRate { get; set; }

		/// <summary>The number of frames (length x frameRate, rounded down).</summary>
		public ulong frameCount
		{
			get { return length <= 0.0 || frameRate <= 0.0 ? 0UL : (ulong)(length * frameRate); }
		}
	}
}
