/*
 * Creates a key-down event for the given owner through Reserve.
 */
namespace Carbon.UI.Unity
{
	public class UIKeyDownEvent : UIEvent<UIKeyDownEvent>
	{
		public static UIKeyDownEvent Get(UIComponent owner)
		{
			var e = Reserve();
			e.Owner = owner;
			e.mType = EventType.KeyDown;
			return e;
		}
	}
	}
