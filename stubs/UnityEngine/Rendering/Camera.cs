// Stand-in for Unity's UnityEngine.Camera (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// The stand-in has no projection: screen space is world space.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return position;
		}
	}
}
