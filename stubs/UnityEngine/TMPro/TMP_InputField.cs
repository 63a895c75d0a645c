// Stand-in for TextMesh Pro's TMPro.TMP_InputField (the Unity host is not available here); written from this project's callers.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
	// An editable text field. The keyboard is the host's part: TypeText and SubmitText (stand-in only) act as the user
	// typing into and pressing Enter in the focused field. The stand-in keeps no caret: typing appends.
	public class TMP_InputField : MonoBehaviour
	{
		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		[Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		[Serializable]
		public class SelectionEvent : UnityEvent<string>
		{
		}

		[SerializeField]
		protected TMP_Text m_TextComponent;

		private string m_Text = string.Empty;

		// A change is shown in textComponent and raises onValueChanged.
		public string text
		{
			get { return m_Text; }
			set
			{
				if (m_Text == value)
				{
					return;
				}
				m_Text = value;
				if (m_TextComponent != null)
				{
					m_TextComponent.text = value;
				}
				onValueChanged.Invoke(value);
			}
		}

		public TMP_Text textComponent
		{
			get { return m_TextComponent; }
		}

		public TMP_FontAsset fontAsset { get; private set; }

		[field: NonSerialized]
		public bool isFocused { get; private set; }

		public OnChangeEvent onValueChanged { get; } = new OnChangeEvent();
		public SubmitEvent onSubmit { get; } = new SubmitEvent();
		public SelectionEvent onSelect { get; } = new SelectionEvent();
		public SelectionEvent onDeselect { get; } = new SelectionEvent();

		// Focuses the field, raising onSelect; does nothing when it is focused already.
		public void ActivateInputField()
		{
			if (!isFocused)
			{
				isFocused = true;
				onSelect.Invoke(m_Text);
			}
		}

		// Unfocuses the field, raising onDeselect; does nothing when it is not focused.
		public void DeactivateInputField()
		{
			if (isFocused)
			{
				isFocused = false;
				onDeselect.Invoke(m_Text);
			}
		}

		public void MoveToEndOfLine(bool shift, bool ctrl)
		{
		}

		public void SetGlobalFontAsset(TMP_FontAsset fontAsset)
		{
			this.fontAsset = fontAsset;
			m_TextComponent.font = fontAsset;
		}

		// Stand-in only: the user typing into the focused field.
		public void TypeText(string characters)
		{
			if (isFocused)
			{
				text = m_Text + characters;
			}
		}

		// Stand-in only: the user pressing Enter in the focused field.
		public void SubmitText()
		{
			if (isFocused)
			{
				onSubmit.Invoke(m_Text);
			}
		}
	}
}
