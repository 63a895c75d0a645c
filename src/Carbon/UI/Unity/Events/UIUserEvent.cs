/*
 * Creates a user event for the given owner through Reserve.
 */
namespace Carbon.UI.Unity
{
	public class UIUserEvent : UIEvent<UIUserEvent>
	{
		public static UIUserEvent Get(UIComponent owner)
		{
			var e = Reserve();
			e.Owner = owner;
			e.mType = EventType.UserEvent;
			return e;
		}
	}
	}
