/*
 * Event reporting a click on a list item for its owner; release sets the item reference back to
 * null.
 */
namespace Carbon.UI.Unity
{
	public class UIItemClickEvent : UIEvent<UIItemClickEvent>
	{
		public UIListItem ListItem;

		public static UIItemClickEvent Get(UIComponent owner, UIListItem listItem)
		{
			var e = Reserve();
			e.mType = EventType.ItemClick;
			e.Owner = owner;
			e.ListItem = listItem;
			return e;
		}

		protected override void OnEventReleased()
		{
			base.OnEventReleased();
			ListItem = null;
		}
	}
	}
