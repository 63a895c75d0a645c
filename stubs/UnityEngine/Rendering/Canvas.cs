// Stand-in for Unity's UnityEngine.Canvas (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	// Draws a UI hierarchy; here nothing is drawn, and only enabled matters.
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
	}
}
