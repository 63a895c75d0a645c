// Stand-in for Unity's UnityEngine.DrivenTransformProperties (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	/// <summary>The RectTransform properties a layout controller drives (see <see cref="DrivenRectTransformTracker"/>).</summary>
	[Flags]
	public enum DrivenTransformProperties
	{
		None = 0,
		AnchoredPositionX = 1 << 1,
		AnchoredPositionY = 1 << 2,
		AnchoredPosition = AnchoredPositionX | AnchoredPositionY,
		AnchorMinX = 1 << 8,
		AnchorMinY = 1 << 9,
		AnchorMaxX = 1 << 10,
		AnchorMaxY = 1 << 11,
		AnchorMin = AnchorMinX | AnchorMinY,
		AnchorMax = AnchorMaxX | AnchorMaxY,
		Anchors = AnchorMin | AnchorMax,
		SizeDeltaX = 1 << 12,
		SizeDeltaY = 1 << 13,
		SizeDelta = SizeDeltaX | SizeDeltaY,
		PivotX = 1 << 14,
		PivotY = 1 << 15,
		Pivot = PivotX | PivotY,
	}
}
