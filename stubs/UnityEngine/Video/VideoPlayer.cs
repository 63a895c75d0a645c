// Stand-in for Unity's UnityEngine.Video.VideoPlayer (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine.Video
{
	/// <summary>
	/// Plays a <see cref="VideoClip"/>. While playing (and enabled on an active GameObject), each frame advances
	/// <see cref="time"/> by the frame's real time (Time.unscaledDeltaTime: a video does not follow Time.timeScale;
	/// callers set <see cref="playbackSpeed"/> for that) times <see cref="playbackSpeed"/>. On reaching the clip's end
	/// it wraps round when <see cref="isLooping"/> and otherwise stops at the end; either way it then raises
	/// <see cref="loopPointReached"/>.
	/// </summary>
	public sealed class VideoPlayer : Behaviour
	{
		public delegate void EventHandler(VideoPlayer source);

		[SerializeField]
		private VideoClip m_Clip;
		[SerializeField]
		private RenderTexture m_TargetTexture;
		[SerializeField]
		private VideoRenderMode m_RenderMode = VideoRenderMode.RenderTexture;
		[SerializeField]
		private bool m_IsLooping;
		[SerializeField]
		private float m_PlaybackSpeed = 1f;

		// Playback state: not serialized, so a clone starts stopped.
		[NonSerialized]
		private bool m_IsPlaying;
		[NonSerialized]
		private bool m_IsPaused;
		[NonSerialized]
		private bool m_IsPrepared;
		[NonSerialized]
		private double m_Time;

		/// <summary>Raised when playback reaches the end of the clip.</summary>
		public event EventHandler loopPointReached;

		/// <summary>Raised when <see cref="Prepare"/> (or Play) has the clip ready.</summary>
		public event EventHandler prepareCompleted;

		/// <summary>The clip to play. Changing it stops playback and goes back to the start.</summary>
		public VideoClip clip
		{
			get { return m_Clip; }
			set
			{
				if (ReferenceEquals(m_Clip, value))
				{
					return;
				}
				m_Clip = value;
				m_IsPlaying = false;
				m_IsPaused = false;
				m_IsPrepared = false;
				m_Time = 0.0;
			}
		}

		public RenderTexture targetTexture
		{
			get { return m_TargetTexture; }
			set { m_TargetTexture = value; }
		}

		public VideoRenderMode renderMode
		{
			get { return m_RenderMode; }
			set { m_RenderMode = value; }
		}

		/// <summary>Whether playback starts over at the end of the clip.</summary>
		public bool isLooping
		{
			get { return m_IsLooping; }
			set { m_IsLooping = value; }
		}

		/// <summary>Speed factor of playback (1 = normal; 0 holds the picture).</summary>
		public float playbackSpeed
		{
			get { return m_PlaybackSpeed; }
			set { m_PlaybackSpeed = value < 0f ? 0f : value; }
		}

		/// <summary>Whether the clip is playing (false while paused or stopped).</summary>
		public bool isPlaying
		{
			get { return m_IsPlaying; }
		}

		/// <summary>Whether playback is paused.</summary>
		public bool isPaused
		{
			get { return m_IsPaused; }
		}

		/// <summary>Whether the clip is ready to play at once.</summary>
		public bool isPrepared
		{
			get { return m_IsPrepared; }
		}

		/// <summary>The playback position in seconds (setting it seeks, kept within the clip).</summary>
		public double time
		{
			get { return m_Time; }
			set { m_Time = ClampTime(value); }
		}

		/// <summary>The index of the frame at <see cref="time"/> (time x the clip's frame rate).</summary>
		public long frame
		{
			get
			{
				if (m_Clip == null || m_Clip.frameRate <= 0.0)
				{
					return 0;
				}
				long result = (long)(m_Time * m_Clip.frameRate);
				long last = (long)m_Clip.frameCount - 1;
				return last >= 0 && result > last ? last : result;
			}
			set
			{
				if (m_Clip != null && m_Clip.frameRate > 0.0)
				{
					time = value / m_Clip.frameRate;
				}
			}
		}

		/// <summary>Gets the clip ready to play and raises prepareCompleted. Does nothing without a clip.</summary>
		public void Prepare()
		{
			if (m_Clip == null || m_IsPrepared)
			{
				return;
			}
			m_IsPrepared = true;
			EventHandler handler = prepareCompleted;
			if (handler != null)
			{
				handler(this);
			}
		}

		/// <summary>Starts (or resumes) playback. Does nothing without a clip.</summary>
		public void Play()
		{
			if (m_Clip == null)
			{
				return;
			}
			Prepare();
			m_IsPlaying = true;
			m_IsPaused = false;
		}

		/// <summary>Pauses playback, keeping the position.</summary>
		public void Pause()
		{
			if (m_Clip == null)
			{
				return;
			}
			if (!m_IsPrepared)
			{
				Prepare();
			}
			m_IsPlaying = false;
			m_IsPaused = true;
		}

		/// <summary>Stops playback and goes back to the start.</summary>
		public void Stop()
		{
			m_IsPlaying = false;
			m_IsPaused = false;
			m_IsPrepared = false;
			m_Time = 0.0;
		}

		// Per-frame message (called by the stand-in host while enabled on an active GameObject).
		private void Update()
		{
			Advance(Time.unscaledDeltaTime);
		}

		private void Advance(float deltaTime)
		{
			if (!m_IsPlaying || m_Clip == null)
			{
				return;
			}

			double length = m_Clip.length;
			m_Time += deltaTime * m_PlaybackSpeed;
			if (m_Time < length)
			{
				return;
			}

			if (m_IsLooping && length > 0.0)
			{
				m_Time %= length;
			}
			else
			{
				m_Time = length > 0.0 ? length : 0.0;
				m_IsPlaying = false;
			}

			EventHandler handler = loopPointReached;
			if (handler != null)
			{
				handler(this);
			}
		}

		private double ClampTime(double value)
		{
			if (value < 0.0)
			{
				return 0.0;
			}
			if (m_Clip != null && value > m_Clip.length)
			{
				return m_Clip.length;
			}
			return value;
		}
	}
}
