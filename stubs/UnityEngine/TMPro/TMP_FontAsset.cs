// Stand-in for TextMesh Pro's TMPro.TMP_FontAsset (the Unity host is not available here); written from this project's callers.
using UnityEngine;

namespace TMPro
{
	/// <summary>A font for TextMesh Pro text. The stand-in has no glyphs: it is a named asset that text refers to.</summary>
	public class TMP_FontAsset : ScriptableObject
	{
	}
}
