// Stand-in for Unity's UnityEngine.UI.LayoutRebuilder (the Unity host is not available here); written from this project's callers.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
	public static class LayoutRebuilder
	{
		// Unity's layout pass over the active, enabled layout components at and below layoutRoot, one axis after the other:
		// sizes are worked out children first, then the groups place their children, parents first.
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
			List<ILayoutElement> elements = new List<ILayoutElement>();
			layoutRoot.gameObject.GetComponentsInChildren(false, elements);
			elements.RemoveAll(element => element is Behaviour behaviour && !behaviour.enabled);
			// Only LayoutGroups set layout here; Unity runs every ILayoutController.
			List<LayoutGroup> groups = elements.OfType<LayoutGroup>().ToList();

			for (int i = elements.Count - 1; i >= 0; i--)
			{
				elements[i].CalculateLayoutInputHorizontal();
			}
			groups.ForEach(group => group.SetLayoutHorizontal());
			for (int i = elements.Count - 1; i >= 0; i--)
			{
				elements[i].CalculateLayoutInputVertical();
			}
			groups.ForEach(group => group.SetLayoutVertical());
		}
	}
}
