/*
 * Creates an escape-key-down event for the given owner through Reserve.
 */
namespace Carbon.UI.Unity
{
	public class UIEscapeKeyDownEvent : UIEvent<UIEscapeKeyDownEvent>
	{
		public static UIEscapeKeyDownEvent Get(UIComponent owner)
		{
			var e = Reserve();
			e.Owner = owner;
			e.mType = EventType.EscapeKeydown;
			return e;
		}
	}
	}
