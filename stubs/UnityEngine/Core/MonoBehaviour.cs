// Stand-in for Unity's UnityEngine.MonoBehaviour (the Unity host is not available here); written from this project's callers.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Runs the routine up to its first yield now; it then resumes once a frame (after Update), whatever it yields.
		// Stops when the GameObject is deactivated or this component destroyed; disabling the component does not stop it.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}
	}
}
