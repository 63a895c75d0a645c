/*
 * Turns pointer releases into click events and detects left double clicks within a half-second
 * window.
 */
using Carbon.Core;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Carbon.UI.Unity
{
	public abstract class UIButtonBase<T> : UISelectableComponent<T> where T : UIStyle
	{
		const float kDoubleClickTime = 0.5f;
		float mDoubleClickTimeout;

		public override void OnPointerUp(PointerEventData eventData)
		{
			if (MouseDownState() && MouseOver)
			{
				Click(eventData.button);
			}

			base.OnPointerUp(eventData);
		}

		public void Click(PointerEventData.InputButton button)
		{
			if (!m_Disabled)
			{
				bool doubleClickSent = false;
				if (button == PointerEventData.InputButton.Left)
				{
					// A double click is detected only when a DoubleLeftClick handler exists. It
					// replaces the second click, and resetting the timeout makes a third click
					// start over. For example, clicks at 10.0 s and 10.3 s give one click and one
					// double click.
					if (HasEvent(UIEvent.EventType.DoubleLeftClick)
						&& Time.time < mDoubleClickTimeout)
					{
						doubleClickSent = true;
						mDoubleClickTimeout = 0;
					}
					else
					{
						mDoubleClickTimeout = Time.time + kDoubleClickTime;
					}
				}

				if (doubleClickSent)
				{
					FireEvent(UIDoubleClickEvent.Get(this));
				}
				else
				{
					FireEvent(UIClickEvent.Get(this, button));
				}
			}
		}
	}
}
