/*
 * Shared helpers for widget tests on top of UITestHost. They build widgets inactive with private
 * fields set, activate them and run a frame. They also make lists and scroll bars with their
 * parts, make pointer data and clicks, and log events. mSeen collects "owner type" strings from
 * Record, and mData is one provider per test instance that Fill reloads.
 */
using System.Collections.Generic;
using Carbon.Core.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Carbon.UI.Unity.Tests
{
	public abstract class WidgetTestHost : UITestHost
	{
		protected readonly List<string> mSeen = new List<string>();

		protected readonly UIValueProvider<string, UIString> mData = new UIValueProvider<string, UIString>(8);

		protected static UIList NewList(int max, params (string, object)[] fields)
		{
			UIList list = Make<UIList>("List", null, fields);
			Host.SetField(list, "m_MaxItems", max);
			UIListItem item = Create<UIListItem>("Item", list);
			Create<TextMeshProUGUI>("Text", item);
			Bind(item, UIDataBindingData.ContextType.Explicit, "", "", Property(".", "Text"));
			// Set as the list's item master; the list tests then see m_MaxItems items, each with
			// this bound text child.
			Host.SetField(list, "m_ListItemMaster", item);
			return list;
		}

		protected UIList Fill(UIList list, params string[] values)
		{
			mData.Refresh(new Collection<string>(values));
			list.DataProvider = mData;
			// Two frames let the list take up the new data before callers check it.
			Host.RunFrames(2);
			return list;
		}

		protected static T Make<T>(string name, Component parent, params (string field, object value)[] fields) where T : Component
		{
			// The component is created inactive so its fields are in place before Wake activates
			// it.
			T component = Create<T>(name, parent, false);
			SetFields(component, fields);
			return component;
		}

		protected static T Wake<T>(T component) where T : Component
		{
			component.gameObject.SetActive(true);
			// One frame after activation lets the widget run its first-frame work before the test
			// goes on.
			Host.RunFrame();
			return component;
		}

		protected static UIScrollBar NewScrollBar(Component parent)
		{
			UIScrollBar bar = Make<UIScrollBar>("Bar", parent);
			foreach (string part in new[] { "UpArrow", "DownArrow", "Thumb", "Track" })
			{
				// Only the thumb is draggable.
				UIButton button = Make<UIButton>(part, bar, ("m_Draggable", part == "Thumb"));
				button.gameObject.SetActive(true);
				Host.SetField(bar, "m_" + part, button);
			}
			bar.gameObject.SetActive(true);
			return bar;
		}

		protected static PointerEventData Ptr(PointerEventData.InputButton button = PointerEventData.InputButton.Left)
		{
			return new PointerEventData(EventSystem.current) { button = button };
		}

		protected static void Click(UIWidgetComponent target, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
		{
			PointerEventData data = Ptr(button);
			// Enter comes first so the widget counts the pointer as over; the clickable tests show
			// that a click needs this.
			target.OnPointerEnter(data);
			((IPointerDownHandler)target).OnPointerDown(data);
			((IPointerUpHandler)target).OnPointerUp(data);
		}

		protected void Record(UIComponent component, params UIEvent.EventType[] types)
		{
			foreach (UIEvent.EventType type in types)
			{
				// Each entry is the owner's name followed by the event type, such as "C
				// LeftClick".
				component.RegisterEvent(type, e => mSeen.Add(e.Owner.name + " " + e.Type));
			}
		}
	}
}
