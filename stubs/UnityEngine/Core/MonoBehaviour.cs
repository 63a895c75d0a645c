// Stand-in for Unity's UnityEngine.MonoBehaviour (the Unity host is not available here); written from this project's callers.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> m_Coroutines;

		// Runs the routine up to its first yield now; each `yield return null` resumes once a frame (after Update).
		// Stops when the GameObject is deactivated or this component destroyed; disabling the component does not stop it.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: the routine is null.");
				return null;
			}
			if (m_GameObject == null || IsDestroyed || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.Owner == this)
			{
				routine.Stop();
			}
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this);
		}
	}
}
