// Stand-in for Unity's UnityEngine.Playables.PlayableDirector (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine.Playables
{
	/// <summary>
	/// Plays a timeline. The stand-in has no timeline asset: it keeps the play state and the time, which advances
	/// by Time.deltaTime each frame while playing and stops at <see cref="duration"/> (when that is above 0).
	/// It does not start by itself: <see cref="playOnAwake"/> is a setting that callers read.
	/// </summary>
	public class PlayableDirector : Behaviour
	{
		[SerializeField]
		private bool m_PlayOnAwake = true;

		[NonSerialized]
		private PlayState m_State = PlayState.Paused;
		[NonSerialized]
		private double m_Time;

		/// <summary>Whether the timeline should start when the object wakes (true by default).</summary>
		public bool playOnAwake
		{
			get { return m_PlayOnAwake; }
			set { m_PlayOnAwake = value; }
		}

		public PlayState state
		{
			get { return m_State; }
		}

		/// <summary>The timeline position in seconds.</summary>
		public double time
		{
			get { return m_Time; }
			set { m_Time = value < 0.0 ? 0.0 : value; }
		}

		/// <summary>The timeline's length in seconds (settable in the stand-in; 0 = no end).</summary>
		public double duration { get; set; }

		public void Play()
		{
			m_State = PlayState.Playing;
		}

		public void Pause()
		{
			m_State = PlayState.Paused;
		}

		/// <summary>Stops and goes back to the start.</summary>
		public void Stop()
		{
			m_State = PlayState.Paused;
			m_Time = 0.0;
		}

		/// <summary>Applies the timeline at the current time (the stand-in counts the calls and records the time).</summary>
		public void Evaluate()
		{
			EvaluateCount++;
			LastEvaluatedTime = m_Time;
		}

		/// <summary>Stand-in only: how many times <see cref="Evaluate"/> has been called.</summary>
		[field: NonSerialized]
		public int EvaluateCount { get; private set; }

		/// <summary>Stand-in only: the time at the last <see cref="Evaluate"/> call.</summary>
		[field: NonSerialized]
		public double LastEvaluatedTime { get; private set; }

		// Per-frame message (called by the stand-in host while enabled on an active GameObject).
		private void Update()
		{
			if (m_State != PlayState.Playing)
			{
				return;
			}
			m_Time += Time.deltaTime;
			if (duration > 0.0 && m_Time >= duration)
			{
				m_Time = duration;
				m_State = PlayState.Paused;
			}
		}
	}
}
