/*
 * Event carrying a float value for its owner; Get sets the type, owner and value, and release
 * resets the value to zero.
 */
namespace Carbon.UI.Unity
{
	
	public class UIChangeFloatValueEvent : UIEvent<UIChangeFloatValueEvent>
	{
		public float Value;

		public static UIChangeFloatValueEvent Get(UIComponent owner, float value)
		{
			var e = Reserve();
			e.mType = EventType.ChangeFloatValue;
			e.Owner = owner;
			e.Value = value;
			return e;
		}

		protected override void OnEventReleased()
		{
			base.OnEventReleased();
			Value = 0f;
		}
	}
	}
