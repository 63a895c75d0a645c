/*
 * Event carrying the new text input for its owner; release resets the text to an empty string
 * rather than null.
 */
namespace Carbon.UI.Unity
{
	public class UITextChangeEvent : UIEvent<UITextChangeEvent>
	{
		public string TextInput;

		public static UITextChangeEvent Get(UIComponent owner, string textInput)
		{
			var e = Reserve();
			e.mType = EventType.TextChange;
			e.Owner = owner;
			e.TextInput = textInput;
			return e;
		}

		protected override void OnEventReleased()
		{
			base.OnEventReleased();
			TextInput = string.Empty;
		}
	}
	}
