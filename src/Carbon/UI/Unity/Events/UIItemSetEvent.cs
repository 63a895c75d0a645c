/*
 * Creates an item-set event for the given owner through Reserve.
 */
namespace Carbon.UI.Unity
{
	public class UIItemSetEvent : UIEvent<UIItemSetEvent>
	{
		public static UIItemSetEvent Get(UIComponent owner)
		{
			var e = Reserve();
			e.mType = EventType.UIItemSet;
			e.Owner = owner;
			return e;
		}
	}
	}
