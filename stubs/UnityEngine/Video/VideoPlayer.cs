// Stand-in for Unity's UnityEngine.Video.VideoPlayer (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine.Video
{
	// While playing, each frame moves the position by the frame's real time (a video does not follow Time.timeScale;
	// callers set playbackSpeed for that). At the clip's end it wraps round when looping, else stops; either way it
	// raises loopPointReached.
	public sealed class VideoPlayer : Behaviour
	{
		public delegate void EventHandler(VideoPlayer source);

		private VideoClip m_Clip;

		// Playback state: not serialized, so a clone starts stopped.
		[NonSerialized]
		private double m_Time;

		public event EventHandler loopPointReached;

		// A new clip stops playback.
		public VideoClip clip
		{
			get { return m_Clip; }
			set
			{
				m_Clip = value;
				Stop();
			}
		}

		public RenderTexture targetTexture { get; set; }
		public VideoRenderMode renderMode { get; set; } = VideoRenderMode.RenderTexture;
		public bool isLooping { get; set; }
		public float playbackSpeed { get; set; } = 1f;

		[field: NonSerialized]
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		// Keeps the position.
		public void Pause()
		{
			isPlaying = false;
		}

		// Goes back to the start.
		public void Stop()
		{
			isPlaying = false;
			m_Time = 0.0;
		}

		private void Update()
		{
			if (!isPlaying)
			{
				return;
			}
			m_Time += Time.unscaledDeltaTime * playbackSpeed;
			if (m_Time < m_Clip.length)
			{
				return;
			}
			if (isLooping)
			{
				m_Time %= m_Clip.length;
			}
			else
			{
				Stop();
			}
			loopPointReached?.Invoke(this);
		}
	}
}
