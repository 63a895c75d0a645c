// Stand-in for Unity's UnityEngine.Canvas (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	/// <summary>The root that draws a UI hierarchy. In the stand-in nothing is drawn: what matters is <c>enabled</c>.</summary>
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
	}
}
