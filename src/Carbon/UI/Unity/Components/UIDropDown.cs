/*
 * Shows and hides a dropdown's content canvas by tying it to whether the EventSystem has this
 * object selected. A click on the optional button toggles that selection, and OnSelect and
 * OnDeselect then enable or disable the canvas. An optional list closes the dropdown when an item
 * is clicked. For an explicitly bound button, the list also copies the selected item's data onto
 * the button.
 */
using Carbon.Core;
using Carbon.Core.Unity;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Carbon.UI.Unity
{
	[AddComponentMenu("Carbon/UI/Controls/UIDropDown")]
	[CarbonUnityEditorInfo("[Summary]The default UIDropDown provides UIList that contains all\nselectable element as UIListItem. When an element is selected, m_Content \nwill be hidden and UIDataBinder data get set.\n\nHowever, what if you don't have the data to populate UIList or update the UILabel\non the UIButton itself. You can still manipulate the UIDropDown by doing the following:\n\n-Simulate closing content panel: Add OnForceHideContent EventBinding on Left\nClick of an item.\n-Simulate button label updating: Use UIIntSelector or UITabbedPanel that maps\nwith an item's User Data to enable/disable objects", displayHeight: 150)]
	public class UIDropDown : UIWidgetComponent, ISelectHandler, IDeselectHandler
	{
		[SerializeField, LinkedProperty("RespondLeftClickOnly"), Tooltip("Only respond  left click for mouse input if true")]
		protected bool m_RespondLeftClickOnly = true;

		[SerializeField, CarbonUnityEditorInfo("This is not nescesary to have. m_Button allows you to toggle the m_Content on/off. If set to Explicit binding, then it will have it's data set to whatever the dropdown list has selected.")]
		private UIButton m_Button;
		[SerializeField]
		private Canvas m_Content;

		[SerializeField, CarbonUnityEditorInfo("If true, when the dropdown is opened it will set the button to be selected"), Tooltip("If true, when the dropdown is opened it will set the button to be selected")]
		private bool m_SelectButtonOnOpen;
		[SerializeField, CarbonUnityEditorInfo("m_List is working well with UIDropDown. However, this is not necessary to have.")]
		private UIList m_List;

		[SerializeField, LinkedProperty("InvertMouseInput"), Tooltip("Invert the mouse input(left-right click)")]
		protected bool m_InvertMouseInput;
		[DataBindable]
		public bool RespondLeftClickOnly
		{
			get { return m_RespondLeftClickOnly; }
			set
			{
				if (m_RespondLeftClickOnly != value)
				{
					m_RespondLeftClickOnly = value;
				}
			}
		}
		[DataBindable]
		public bool InvertMouseInput
		{
			get { return m_InvertMouseInput; }
			set
			{
				if (m_InvertMouseInput != value)
				{
					m_InvertMouseInput = value;
				}
			}
		}

		protected override void Initialize()
		{
			base.Initialize();

			if (m_Button)
			{
				// Picks one click event on the button: left click by default, right click when
				// inverted, or any mouse down when RespondLeftClickOnly is off. In that last case
				// inversion is ignored.
				if (RespondLeftClickOnly && !InvertMouseInput)
				{
					m_Button.RegisterEvent(UIEvent.EventType.LeftClick, OnMouseClick);
				}
				else if (RespondLeftClickOnly && InvertMouseInput)
				{
					m_Button.RegisterEvent(UIEvent.EventType.RightClick, OnMouseClick);
				}
				else if (!RespondLeftClickOnly)
				{
					m_Button.RegisterEvent(UIEvent.EventType.MouseDown, OnMouseClick);
				}
			}

			if (m_List != null)
			{
				m_List.RegisterEvent(UIEvent.EventType.ItemClick, OnListItemClick);
				m_List.RegisterEvent(UIEvent.EventType.Select, OnListSelect);
			}

			// The dropdown starts closed. m_Content must be assigned, because Show and Hide use it
			// directly.
			Hide();
		}

		private void OnListItemClick(UIEvent uiEvent)
		{
			// If this dropdown is selected, clearing the selection runs OnDeselect and closes the
			// content.
			EventSystem.current.SetSelectedGameObject(null);
		}
		private void OnListSelect(UIEvent uiEvent)
		{
			if (m_Button != null && m_Button.IsExplicitBinding())
			{
				m_Button.SetUIData(UIDataBinder.Instance.GetData(m_List.SelectedListItem));
			}
		}

		private void OnMouseClick(UIEvent uiEvent)
		{
			// Toggles between selecting this object, which opens it through OnSelect, and
			// selecting nothing, which closes it through OnDeselect.
			EventSystem.current.SetSelectedGameObject(EventSystem.current.currentSelectedGameObject == gameObject ? null : gameObject);
		}

		private void Show()
		{
			// Only the Canvas component is toggled; the content GameObject stays active.
			m_Content.enabled = true;

			if (m_SelectButtonOnOpen && m_Button != null)
			{
				m_Button.Selected = true;
			}
		}

		private void Hide()
		{
			m_Content.enabled = false;

			if (m_SelectButtonOnOpen && m_Button != null)
			{
				m_Button.Selected = false;
			}
		}

		public void OnForceHideContent(UIEvent uiEvent)
		{
			Hide();
			// Clearing the selection afterwards stops the EventSystem from still holding the
			// dropdown as selected, so the next button click selects it and reopens it.
			EventSystem.current.SetSelectedGameObject(null);
		}

		public void OnSelect(BaseEventData eventData)
		{
			Show();
		}

		public void OnDeselect(BaseEventData eventData)
		{
			Hide();
		}
	}
}
