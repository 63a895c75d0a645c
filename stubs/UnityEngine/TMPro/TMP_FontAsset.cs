// Stand-in for TextMesh Pro's TMPro.TMP_FontAsset (the Unity host is not available here); written from this project's callers.
using UnityEngine;

namespace TMPro
{
	// A font that text refers to; the stand-in has no glyphs.
	public class TMP_FontAsset : ScriptableObject
	{
	}
}
