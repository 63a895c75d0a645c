// Stand-in for Unity's UnityEngine.Coroutine (the Unity host is not available here); written from this project's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// A running StartCoroutine routine. `yield return null` (or any unknown value) waits one frame; `yield return <IEnumerator>` runs it
	// as a nested routine; `yield return <Coroutine>` waits for it to finish; a yielded object with a bool `isDone` (AsyncOperation) or
	// `keepWaiting` property is waited for.
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour Owner;
		private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		private object m_Waiting;
		private int m_LastStepFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Owner = owner;
			m_Stack.Push(routine);
		}

		internal bool Finished { get; private set; }

		internal void Stop()
		{
			Finished = true;
			m_Stack.Clear();
			m_Waiting = null;
		}

		internal bool ReadyToResume
		{
			get
			{
				if (Finished || m_LastStepFrame >= Time.frameCount)
				{
					return false;
				}
				return m_Waiting == null || IsWaitOver(m_Waiting);
			}
		}

		internal void Step()
		{
			m_LastStepFrame = Time.frameCount;
			m_Waiting = null;
			while (!Finished && m_Stack.Count > 0)
			{
				IEnumerator top = m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Stop();
					Host.ReportScriptException(e);
					return;
				}
				if (Finished)
				{
					return;
				}
				if (!moved)
				{
					m_Stack.Pop();
					continue;
				}
				object yielded = top.Current;
				IEnumerator nested = yielded as IEnumerator;
				if (nested != null)
				{
					m_Stack.Push(nested);
					continue;
				}
				m_Waiting = yielded;
				return;
			}
			Finished = true;
		}

		private static bool IsWaitOver(object waiting)
		{
			Coroutine other = waiting as Coroutine;
			if (other != null)
			{
				return other.Finished;
			}
			Type type = waiting.GetType();
			PropertyInfo keepWaiting = type.GetProperty("keepWaiting", BindingFlags.Instance | BindingFlags.Public);
			if (keepWaiting != null && keepWaiting.PropertyType == typeof(bool))
			{
				return !(bool)keepWaiting.GetValue(waiting);
			}
			PropertyInfo isDone = type.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public);
			if (isDone != null && isDone.PropertyType == typeof(bool))
			{
				return (bool)isDone.GetValue(waiting);
			}
			return true;
		}
	}
}
