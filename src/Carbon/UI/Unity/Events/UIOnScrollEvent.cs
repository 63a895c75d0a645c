/*
 * Scroll event holding the old and new values plus Delta = new minus old; for example, 0.2 to 0.5
 * gives 0.3. Release resets all three to zero.
 */
namespace Carbon.UI.Unity
{
	public class UIOnScrollEvent : UIEvent<UIOnScrollEvent>
	{
		public float OldValue;
		public float NewValue;
		public float Delta;

		public static UIOnScrollEvent Get(UIComponent owner, float oldValue, float newValue)
		{
			var e = Reserve();
			e.mType = EventType.Scroll;
			e.Owner = owner;
			e.OldValue = oldValue;
			e.NewValue = newValue;
			e.Delta = (newValue - oldValue);
			return e;
		}

		protected override void OnEventReleased()
		{
			base.OnEventReleased();
			NewValue = 0;
			OldValue = 0;
			Delta = 0;
		}
	}
	}
