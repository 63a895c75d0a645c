/*
 * Creates a filter-changed event for the given owner through Reserve.
 */
namespace Carbon.UI.Unity
{
	public class UIFilterChangedEvent : UIEvent<UIFilterChangedEvent>
	{
		public static UIFilterChangedEvent Get(UIComponent owner)
		{
			var e = Reserve();
			e.mType = EventType.FilterChanged;
			e.Owner = owner;
			return e;
		}
	}
	}
