// Stand-in for Unity's UnityEngine.AsyncOperation (the Unity host is not available here); written from this project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A load that finishes later: an operation started before a frame's async step (after LateUpdate) completes in it.
	// Host.Reset drops the pending ones.
	public class AsyncOperation
	{
		private static readonly List<AsyncOperation> s_Pending = new List<AsyncOperation>();

		static AsyncOperation()
		{
			Host.Resetting += () => s_Pending.Clear();
		}

		internal AsyncOperation()
		{
		}

		public bool isDone { get; private set; }

		public event Action<AsyncOperation> completed;

		internal void Start()
		{
			s_Pending.Add(this);
		}

		// The operation's work, done when it completes.
		internal virtual void Execute()
		{
		}

		// Called by Host.RunFrame. An exception goes to the host's script-exception report and the other operations carry on.
		internal static void UpdatePending()
		{
			AsyncOperation[] batch = s_Pending.ToArray();
			s_Pending.Clear();
			foreach (AsyncOperation operation in batch)
			{
				operation.isDone = true;
				try
				{
					operation.Execute();
					operation.completed?.Invoke(operation);
				}
				catch (Exception e)
				{
					Host.ReportScriptException(e);
				}
			}
		}
	}
}
