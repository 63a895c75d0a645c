// Stand-in for Unity's UnityEngine.Camera (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	/// <summary>A camera. The stand-in has no projection: screen space is world space.</summary>
	public class Camera : Behaviour
	{
		/// <summary>Identity mapping in the stand-in: the screen point of a world position is the position itself.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return position;
		}
	}
}
