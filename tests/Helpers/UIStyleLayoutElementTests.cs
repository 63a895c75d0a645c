/*
 * Checks that UIStyleLayoutElement copies its serialized layout values onto its parent's
 * LayoutElement when it is enabled, and again on each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class UIStyleLayoutElementTests : UITestHost
	{
		[Fact]
		public void CopiesValuesToParentLayoutElementOnEnableAndEachFrame()
		{
			LayoutElement parent = Create<LayoutElement>("Parent");
			// The element is created inactive under the parent so that every field is set before
			// it wakes.
			UIStyleLayoutElement style = Create<UIStyleLayoutElement>("Style", parent, false);
			Host.SetField(style, "m_IgnoreLayout", true);
			Host.SetField(style, "m_MinWidth", 1f);
			Host.SetField(style, "m_MinHeight", 2f);
			Host.SetField(style, "m_PreferredWidth", 3f);
			Host.SetField(style, "m_PreferredHeight", 4f);
			Host.SetField(style, "m_FlexibleWidth", 5f);
			Host.SetField(style, "m_FlexibleHeight", 6f);
			Host.SetField(style, "m_LayoutPriority", 7);

			style.gameObject.SetActive(true);

			Assert.Equal((true, 1f, 2f, 3f, 4f, 5f, 6f, 7), (parent.ignoreLayout, parent.minWidth, parent.minHeight, parent.preferredWidth, parent.preferredHeight, parent.flexibleWidth, parent.flexibleHeight, parent.layoutPriority));

			Host.SetField(style, "m_PreferredWidth", 8f);
			// A changed value reaches the parent after one frame.
			Host.RunFrame();

			Assert.Equal(8f, parent.preferredWidth);
		}
	}
}
