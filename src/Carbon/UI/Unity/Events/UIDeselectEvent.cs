/*
 * Creates a deselect event for the given owner through Reserve.
 */
namespace Carbon.UI.Unity
{
	public class UIDeselectEvent : UIEvent<UIDeselectEvent>
	{
		public static UIDeselectEvent Get(UIComponent owner)
		{
			var e = Reserve();
			e.mType = EventType.Deselect;
			e.Owner = owner;
			return e;
		}
	}
	}
