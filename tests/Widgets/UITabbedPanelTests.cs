/*
 * Tests the tabbed panel with three panels named a, b and c, each with a CanvasGroup. Shown writes
 * each panel as its alpha, then 'r' if it blocks raycasts and 'x' if it is inactive, so "1r 0 0"
 * means only the first is visible and takes raycasts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class UITabbedPanelTests : WidgetTestHost
	{
		private readonly List<UIPanel> mPanels = new List<UIPanel>();

		private UITabbedPanel NewTabs(params (string, object)[] fields)
		{
			UITabbedPanel tabs = Make<UITabbedPanel>("Tabs", null, fields);
			List<UITabbedPanel.TabData> data = new List<UITabbedPanel.TabData>();
			foreach (string name in new[] { "a", "b", "c" })
			{
				UIPanel panel = Create<UIPanel>(name, tabs);
				panel.gameObject.AddComponent<CanvasGroup>();
				mPanels.Add(panel);
				data.Add(new UITabbedPanel.TabData { Name = name, Panel = panel });
			}
			Host.SetField(tabs, "m_Tabs", data);
			return Wake(tabs);
		}

		private string Shown()
		{
			return string.Join(" ", mPanels.Select(p => $"{p.Alpha}{(p.CanvasGroup.blocksRaycasts ? "r" : "")}{(p.gameObject.activeSelf ? "" : "x")}"));
		}

		[Fact]
		public void InitialisationShowsTheFirstTab()
		{
			NewTabs();

			Assert.Equal("1r 0 0", Shown());
		}

		/// <summary>
		/// Without raycasts allowed and with m_TurnOffTabs, the shown panel has alpha 1 but no 'r',
		/// and the others are deactivated.
		/// </summary>
		[Theory]
		[InlineData(true, false, "0 1r 0")]
		[InlineData(false, true, "0x 1 0x")]
		public void CurrentTabShowsItsPanelAndHidesTheOthers(bool raycasts, bool turnOff, string shown)
		{
			UITabbedPanel tabs = NewTabs(("isBlockRaycastsAllowed", raycasts), ("m_TurnOffTabs", turnOff));

			tabs.CurrentTab = "b";

			Assert.Equal(shown, Shown());
		}

		[Fact]
		public void HandlersUseTheOwnersUserDataAndTheButtonOneOnlyClicks()
		{
			UITabbedPanel tabs = NewTabs();
			UIPanel owner = mPanels[0];
			owner.UserData = "c";

			// A select event is not a click, so the button handler leaves the first tab showing.
			tabs.HandleTabButtonClick(UISelectEvent.Get(owner));
			Assert.Equal("1r 0 0", Shown());
			tabs.HandleTabButtonClick(UIClickEvent.Get(owner, UnityEngine.EventSystems.PointerEventData.InputButton.Left));
			Assert.Equal("0 0 1r", Shown());
			owner.UserData = "b";
			// The show handler accepts a select event and switches to the tab named by the owner's
			// UserData.
			tabs.HandleTabShowEvent(UISelectEvent.Get(owner));

			Assert.Equal("0 1r 0", Shown());
		}
	}
}
