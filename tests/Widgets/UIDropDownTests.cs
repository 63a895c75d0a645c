/*
 * Tests the drop-down widget. NewDropDown builds a button with a bound text child, a Canvas whose
 * enabled flag stands for the open content, and a three-item list with Select click behaviour. All
 * three are set into the drop-down's private fields before it wakes. The tests click the button or
 * an item and check the canvas, the button's Selected state, the EventSystem selection and the
 * bound text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Btn = UnityEngine.EventSystems.PointerEventData.InputButton;

namespace Carbon.UI.Unity.Tests
{
	public class UIDropDownTests : WidgetTestHost
	{
		private UIButton mButton;
		private Canvas mContent;
		private UIList mList;

		private UIDropDown NewDropDown(params (string, object)[] fields)
		{
			UIDropDown dropDown = Make<UIDropDown>("DropDown", null, fields);
			// The button itself accepts any mouse button, so only the drop-down's own input fields
			// decide which press opens it.
			mButton = Make<UIButton>("Button", dropDown, ("m_RespondLeftClickOnly", false));
			Create<TextMeshProUGUI>("Text", mButton);
			Bind(mButton, UIDataBindingData.ContextType.Explicit, "", "", Property(".", "Text"));
			mButton.gameObject.SetActive(true);
			mContent = Create<Canvas>("Content", dropDown);
			mList = NewList(3, ("m_ItemClickBehavior", "Select"), ("m_SelectFirstItem", false));
			mList.transform.SetParent(mContent.transform, false);
			mList.gameObject.SetActive(true);
			// The fields are set after the children exist and before Wake, so the drop-down
			// already has them when it wakes.
			Host.SetField(dropDown, "m_Button", mButton);
			Host.SetField(dropDown, "m_Content", mContent);
			Host.SetField(dropDown, "m_List", mList);
			return Wake(dropDown);
		}

		[Theory]
		[InlineData("again")]
		[InlineData("item")]
		[InlineData("force")]
		public void ButtonClickOpensAndSelectsTheDropDownThenEachWayCloses(string how)
		{
			UIDropDown dropDown = NewDropDown(("m_SelectButtonOnOpen", true));
			Assert.False(mContent.enabled);

			Click(mButton);
			Assert.True(mContent.enabled && mButton.Selected);
			Assert.Same(dropDown.gameObject, EventSystem.current.currentSelectedGameObject);
			if (how == "again")
			{
				Click(mButton);
			}
			else if (how == "item")
			{
				Click(mList.ListItems[1]);
			}
			else
			{
				dropDown.OnForceHideContent(null);
			}

			// Each of the three ways must close the content, deselect the button and clear the
			// EventSystem selection.
			Assert.False(mContent.enabled || mButton.Selected);
			Assert.Null(EventSystem.current.currentSelectedGameObject);
		}

		[Fact]
		public void ListSelectionGivesAnExplicitButtonTheItemsData()
		{
			NewDropDown();
			Fill(mList, "a", "b");

			Click(mList.ListItems[1]);
			// Two frames pass before the check, so the item's data only needs to reach the
			// button's text during the frame loop.
			Host.RunFrames(2);

			Assert.Equal("b", mButton.Text);
		}

		[Theory]
		[InlineData(true, false, Btn.Left, true)]
		[InlineData(true, false, Btn.Right, false)]
		[InlineData(true, true, Btn.Right, true)]
		[InlineData(true, true, Btn.Left, false)]
		[InlineData(false, false, Btn.Right, true)]
		public void InputSettingsChooseTheButtonEventThatOpens(bool leftOnly, bool invert, Btn pressed, bool opens)
		{
			// From the rows: left-only without inversion opens on Left; inversion switches this to
			// Right; without left-only, Right opens as well.
			NewDropDown(("m_RespondLeftClickOnly", leftOnly), ("m_InvertMouseInput", invert));

			Click(mButton, pressed);

			Assert.Equal(opens, mContent.enabled);
		}
	}
}
