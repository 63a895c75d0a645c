/*
 * Creates a refresh event for the given owner through Reserve.
 */
namespace Carbon.UI.Unity
{
	public class UIRefreshEvent : UIEvent<UIRefreshEvent>
	{

		public static UIRefreshEvent Get(UIComponent owner)
		{
			var e = Reserve();
			e.mType = EventType.Refresh;
			e.Owner = owner;
			return e;
		}
		}
	}
