/*
 * Tests the list widget and its items. Lists come from the host's NewList with a fixed item count
 * and are filled from the shared mData provider by Fill. Shown turns each item into its text, or
 * '-' when it is inactive or scaled to zero width, so hidden and blank items compare alike. The
 * tests cover how data fills items, how clicks and setters choose the selection, how sort and
 * filter refill items with and without data-object links, and how a scroll bar with a grid shows a
 * window of the data.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using EventType = Carbon.UI.Unity.UIEvent.EventType;

namespace Carbon.UI.Unity.Tests
{
	public class UIListTests : WidgetTestHost
	{
		private static string[] Shown(UIList list)
		{
			// Checking localScale.x as well as activeSelf lets one string cover both the Collapse
			// and LeaveBlank ways of hiding an item.
			return list.ListItems.Select(i => i.gameObject.activeSelf && i.transform.localScale.x > 0 ? i.Text : "-").ToArray();
		}

		[Fact]
		public void ListItemTextAndTextureGoToChildrenAndTextIsReappliedEachFrame()
		{
			UIListItem item = Make<UIListItem>("Item", null);
			TextMeshProUGUI text = Create<TextMeshProUGUI>("Text", item);
			UITexture image = Create<RawImage>("Image", item).gameObject.AddComponent<UITexture>();
			Texture2D texture = new Texture2D(1, 1);
			Wake(item).Text = "a";
			item.Texture = texture;
			// The child text is overwritten before the frame, so the check proves the item writes
			// its Text back during the frame.
			text.text = "x";
			Host.RunFrame();

			Assert.Equal("a", text.text);
			Assert.Same(texture, image.Texture);
		}

		[Theory]
		[InlineData("Collapse")]
		[InlineData("LeaveBlank")]
		public void ProviderFillsFirstItemsAndHidesTheRest(string invalid)
		{
			UIList list = Fill(Wake(NewList(4, ("m_InvalidDataBehavior", invalid))), "a", "b");

			Assert.Equal(new[] { "a", "b", "-", "-" }, Shown(list));
			// Only Collapse deactivates the spare item; with LeaveBlank it stays active, yet Shown
			// still reads '-' for it.
			Assert.Equal(invalid == "Collapse", !list.ListItems[3].gameObject.activeSelf);
			list.DataProvider = null;
			Assert.Equal(new[] { "-", "-", "-", "-" }, Shown(list));
		}

		[Theory]
		[InlineData("Select", 1)]
		[InlineData("None", -1)]
		public void LeftPressOnItemSelectsPerBehaviourAndFiresItemClick(string behaviour, int selected)
		{
			UIList list = Fill(Wake(NewList(3, ("m_ItemClickBehavior", behaviour), ("m_SelectFirstItem", false))), "a", "b", "c");
			Record(list, EventType.Select, EventType.ItemClick);

			// The right press comes first and must change nothing, so every recorded event comes
			// from the left press.
			list.ListItems[1].OnPointerDown(Ptr(PointerEventData.InputButton.Right));
			list.ListItems[1].OnPointerDown(Ptr());

			Assert.Equal(selected, list.SelectedIndex);
			Assert.Equal(new[] { false, selected == 1, false }, list.ListItems.Select(i => i.Selected));
			Assert.Equal(selected == 1 ? new[] { "List Select", "List ItemClick" } : new[] { "List ItemClick" }, mSeen);
			Assert.Same(selected == 1 ? mData.GetItemAtIndex(1) : null, list.SelectedObject);
		}

		[Fact]
		public void SelectionSettersFindTheIndex()
		{
			UIList list = Fill(Wake(NewList(3, ("m_ItemClickBehavior", "Select"))), "a", "b", "c");
			UIComponent owner = list.ListItems[0];

			// new string('c', 1) makes a separate "c" string, so the match must be found by value
			// and not by reference.
			list.SelectedValue = new UIString { Value = new string('c', 1) };
			Assert.Equal(2, list.SelectedIndex);
			list.SelectItemByData(mData.GetItemAtIndex(1));
			Assert.Equal(1, list.SelectedIndex);
			// A fresh UIString "a" is not the provider's own object, so selecting it by data finds
			// nothing and the index becomes -1.
			list.SelectItemByData(new UIString { Value = "a" });
			Assert.Equal(-1, list.SelectedIndex);
			list.SelectedObject = mData.GetItemAtIndex(2);
			Assert.Equal(2, list.SelectedIndex);
			owner.UserData = "1";
			list.SetSelectedIndex(UISelectEvent.Get(owner));
			Assert.Equal(1, list.SelectedIndex);
			// A UserData that is not a number gives index 0 instead of leaving 1.
			owner.UserData = "x";
			list.SetSelectedIndex(UISelectEvent.Get(owner));
			Assert.Equal(0, list.SelectedIndex);
		}

		[Fact]
		public void SelectFirstKeepsTheSelectionWhenTheListRefreshes()
		{
			UIList list = Fill(Wake(NewList(3, ("m_ItemClickBehavior", "Select"))), "a", "b", "c");
			// The list picked index 0 on its own after filling; after the descending sort the
			// selected object must still be "b".
			Assert.Equal(0, list.SelectedIndex);
			list.SelectedIndex = 1;

			list.SetSort((x, y) => string.CompareOrdinal(((UIString)y).Value, ((UIString)x).Value), true);
			Host.RunFrames(2);

			Assert.Equal("b", ((UIString)list.SelectedObject).Value);
		}

		[Theory]
		[InlineData(false, "c", "b", "a")]
		[InlineData(true, "a", "b", "c")]
		public void SortAndFilterRefillItemsKeepingDataOnItsItemWithLinks(bool links, params string[] sorted)
		{
			UIList list = Fill(Wake(NewList(3, ("m_MaintainDataObjectLinks", links))), "a", "b", "c");

			list.SetSort((x, y) => string.CompareOrdinal(((UIString)y).Value, ((UIString)x).Value), true);
			Host.RunFrames(2);
			Assert.Equal(sorted, Shown(list));
			list.SetFilter(x => ((UIString)x).Value != "b", true);
			Host.RunFrames(2);

			// With links each datum keeps its item, so filtering out "b" blanks the middle one.
			// Without links the remaining data pack to the front in sorted order: c, a.
			Assert.Equal(links ? new[] { "a", "-", "c" } : new[] { "c", "a", "-" }, Shown(list));
		}

		[Fact]
		public void LinksShowTheFirstDataWhenThereIsMoreDataThanItems()
		{
			UIList list = Fill(Wake(NewList(2, ("m_MaintainDataObjectLinks", true))), "a", "b", "c");

			// Two items and three data: with links the first two data are shown.
			Assert.Equal(new[] { "a", "b" }, Shown(list));
		}

		[Fact]
		public void WithScrollBarAndGridShowsAWindowThatTheWheelMoves()
		{
			UIList list = NewList(3);
			Host.SetField(list, "m_ScrollBar", NewScrollBar(list));
			GridLayoutGroup grid = list.gameObject.AddComponent<GridLayoutGroup>();
			grid.cellSize = new Vector2(100f, 50f);
			grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
			grid.constraintCount = 1;
			Fill(Wake(list), "a", "b", "c", "d", "e");
			// A single fixed column with the scroll bar shows two of the five data and leaves the
			// third item blank.
			Assert.Equal(new[] { "a", "b", "-" }, Shown(list));

			((IScrollHandler)list).OnScroll(new PointerEventData(EventSystem.current) { scrollDelta = new Vector2(0f, -1f) });
			// A wheel delta of -1 moves the window down by one datum, from a–b to b–c, within two
			// frames.
			Host.RunFrames(2);

			Assert.Equal(new[] { "b", "c", "-" }, Shown(list));
		}
	}
}
