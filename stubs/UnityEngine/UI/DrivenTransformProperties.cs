// Stand-in for Unity's UnityEngine.DrivenTransformProperties (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	[Flags]
	public enum DrivenTransformProperties
	{
		AnchoredPosition = 1,
		Anchors = 2,
		SizeDelta = 4,
	}
}
