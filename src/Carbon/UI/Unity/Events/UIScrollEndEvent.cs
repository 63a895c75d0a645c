/*
 * Creates a scroll-end event for the given owner through Reserve.
 */
namespace Carbon.UI.Unity
{
	public class UIScrollEndEvent : UIEvent<UIScrollEndEvent>
	{
		public static UIScrollEndEvent Get(UIComponent owner)
		{
			var e = Reserve();
			e.mType = EventType.ScrollEnd;
			e.Owner = owner;
			return e;
		}
	}
	}
