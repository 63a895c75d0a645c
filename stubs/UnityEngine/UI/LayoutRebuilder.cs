// Stand-in for Unity's UnityEngine.UI.LayoutRebuilder (the Unity host is not available here); written from this project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	/// <summary>Runs the layout system on a part of the UI hierarchy.</summary>
	public static class LayoutRebuilder
	{
		/// <summary>
		/// Lays out <paramref name="layoutRoot"/> now, as Unity's layout pass does:
		/// 1. CalculateLayoutInputHorizontal on every active ILayoutElement, children before parents
		///    (the walk goes below an object only when it has an active layout group);
		/// 2. SetLayoutHorizontal on every active layout group, parents before children;
		/// 3. and 4. the same two steps for the vertical axis.
		/// Disabled components and inactive GameObjects take no part.
		/// </summary>
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
			if (layoutRoot == null)
			{
				return;
			}

			List<LayoutGroup> laidOut = new List<LayoutGroup>();
			PerformLayoutCalculation(layoutRoot, element => element.CalculateLayoutInputHorizontal());
			PerformLayoutControl(layoutRoot, group => group.SetLayoutHorizontal(), null);
			PerformLayoutCalculation(layoutRoot, element => element.CalculateLayoutInputVertical());
			PerformLayoutControl(layoutRoot, group => group.SetLayoutVertical(), laidOut);

			for (int i = 0; i < laidOut.Count; i++)
			{
				laidOut[i].MarkLaidOut();
			}
		}

		private static void PerformLayoutCalculation(RectTransform rect, Action<ILayoutElement> action)
		{
			if (rect == null || !rect.gameObject.activeInHierarchy)
			{
				return;
			}

			List<ILayoutElement> elements = LayoutComponents.OnObject<ILayoutElement>(rect.gameObject);
			bool hasGroup = false;
			for (int i = 0; i < elements.Count; i++)
			{
				if (elements[i] is LayoutGroup)
				{
					hasGroup = true;
					break;
				}
			}

			if (hasGroup)
			{
				int count = rect.childCount;
				for (int i = 0; i < count; i++)
				{
					PerformLayoutCalculation(rect.GetChild(i) as RectTransform, action);
				}
			}

			for (int i = 0; i < elements.Count; i++)
			{
				action(elements[i]);
			}
		}

		private static void PerformLayoutControl(RectTransform rect, Action<LayoutGroup> action, List<LayoutGroup> visited)
		{
			if (rect == null || !rect.gameObject.activeInHierarchy)
			{
				return;
			}

			List<LayoutGroup> groups = LayoutComponents.OnObject<LayoutGroup>(rect.gameObject);
			if (groups.Count == 0)
			{
				return;
			}

			for (int i = 0; i < groups.Count; i++)
			{
				action(groups[i]);
				if (visited != null)
				{
					visited.Add(groups[i]);
				}
			}

			int count = rect.childCount;
			for (int i = 0; i < count; i++)
			{
				PerformLayoutControl(rect.GetChild(i) as RectTransform, action, visited);
			}
		}
	}
}
