// Stand-in for Unity's UnityEngine.AsyncOperation (the Unity host is not available here); written from this project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A load that finishes later. The stand-in completes every operation started before a frame's async step during
	/// that step of the next <see cref="Host.RunFrame"/> (after LateUpdate); an operation started from a completion
	/// callback completes in the frame after. <see cref="Host.Reset"/> drops the operations still pending.
	/// </summary>
	public class AsyncOperation
	{
		private static readonly List<AsyncOperation> s_Pending = new List<AsyncOperation>();

		private Action<AsyncOperation> m_Completed;

		static AsyncOperation()
		{
			Host.Resetting += ResetStatics;
		}

		internal AsyncOperation()
		{
		}

		/// <summary>Whether the operation has finished.</summary>
		public bool isDone { get; private set; }

		/// <summary>0 until the operation has finished, then 1.</summary>
		public float progress
		{
			get { return isDone ? 1f : 0f; }
		}

		/// <summary>The order hint of the operation (kept; the stand-in completes pending operations in start order).</summary>
		public int priority { get; set; }

		/// <summary>
		/// Raised once when the operation finishes. A handler added after that is called at once, as in Unity.
		/// An exception thrown by a handler is logged (Debug.LogException) and the other operations carry on.
		/// </summary>
		public event Action<AsyncOperation> completed
		{
			add
			{
				if (value == null)
				{
					return;
				}
				if (isDone)
				{
					InvokeHandler(value);
					return;
				}
				m_Completed += value;
			}
			remove
			{
				m_Completed -= value;
			}
		}

		// Queues the operation for the next frame's async step.
		internal void Start()
		{
			if (!isDone && !s_Pending.Contains(this))
			{
				s_Pending.Add(this);
			}
		}

		// The operation's work, done when it completes.
		internal virtual void Execute()
		{
		}

		// Finishes the operation now (also used when a caller needs the result before the frame's async step).
		internal void Complete()
		{
			if (isDone)
			{
				return;
			}
			s_Pending.Remove(this);
			isDone = true;
			try
			{
				Execute();
			}
			catch (Exception e)
			{
				Host.ReportScriptException(e);
			}
			Action<AsyncOperation> handlers = m_Completed;
			m_Completed = null;
			if (handlers != null)
			{
				foreach (Delegate handler in handlers.GetInvocationList())
				{
					InvokeHandler((Action<AsyncOperation>)handler);
				}
			}
		}

		/// <summary>Completes the operations that were pending when the call began (called by Host.RunFrame).</summary>
		internal static void UpdatePending()
		{
			if (s_Pending.Count == 0)
			{
				return;
			}
			AsyncOperation[] batch = s_Pending.ToArray();
			s_Pending.Clear();
			for (int i = 0; i < batch.Length; i++)
			{
				batch[i].Complete();
			}
		}

		private void InvokeHandler(Action<AsyncOperation> handler)
		{
			try
			{
				handler(this);
			}
			catch (Exception e)
			{
				Host.ReportScriptException(e);
			}
		}

		private static void ResetStatics()
		{
			s_Pending.Clear();
		}
	}
}
