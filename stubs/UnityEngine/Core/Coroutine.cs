// Stand-in for Unity's UnityEngine.Coroutine (the Unity host is not available here); written from this project's callers.
using System;
using System.Collections;

namespace UnityEngine
{
	// A running StartCoroutine routine (see Engine).
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour Owner;
		private readonly IEnumerator m_Routine;
		internal bool Finished;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Owner = owner;
			m_Routine = routine;
		}

		// Runs the routine to its next yield.
		internal void Step()
		{
			try
			{
				Finished = !m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Finished = true;
				Host.ReportScriptException(e);
			}
		}
	}
}
