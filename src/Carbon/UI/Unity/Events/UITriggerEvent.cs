/*
 * Creates a trigger event for the given owner through Reserve.
 */
namespace Carbon.UI.Unity
{
	public class UITriggerEvent : UIEvent<UITriggerEvent>
	{
		public static UITriggerEvent Get(UIComponent owner)
		{
			var e = Reserve();
			e.mType = EventType.Trigger;
			e.Owner = owner;
			return e;
		}
	}
	}
