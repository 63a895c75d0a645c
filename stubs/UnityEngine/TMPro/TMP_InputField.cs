// Stand-in for TextMesh Pro's TMPro.TMP_InputField (the Unity host is not available here); written from this project's callers.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace TMPro
{
	/// <summary>
	/// An editable text field.
	/// - Setting <see cref="text"/> raises <see cref="onValueChanged"/> with the new text, only when it changes, and
	///   shows it in <see cref="textComponent"/>.
	/// - <see cref="ActivateInputField"/> focuses the field (raising <see cref="onSelect"/> with the text) and
	///   <see cref="DeactivateInputField"/> unfocuses it (raising <see cref="onDeselect"/>); each raises only on a change of
	///   focus. Being selected / deselected in the EventSystem does the same.
	/// - The keyboard is the host's part (stand-in only): <see cref="TypeText"/> types into the focused field and
	///   <see cref="SubmitText"/> presses Enter in it, raising <see cref="onSubmit"/>.
	/// A field that is not interactable, disabled or on an inactive GameObject cannot be focused, typed into or submitted.
	/// </summary>
	public class TMP_InputField : MonoBehaviour, ISelectHandler, IDeselectHandler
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
		protected string m_Text = string.Empty;
		[SerializeField]
		protected TMP_Text m_TextComponent;
		[SerializeField]
		protected TMP_FontAsset m_GlobalFontAsset;
		[SerializeField]
		private bool m_Interactable = true;
		[SerializeField]
		private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		[SerializeField]
		private SubmitEvent m_OnSubmit = new SubmitEvent();
		[SerializeField]
		private SelectionEvent m_OnSelect = new SelectionEvent();
		[SerializeField]
		private SelectionEvent m_OnDeselect = new SelectionEvent();

		[NonSerialized]
		private bool m_IsFocused;
		[NonSerialized]
		private int m_CaretPosition;
		[NonSerialized]
		private int m_SelectionAnchorPosition;

		/// <summary>The text in the field (null is taken as empty).</summary>
		public string text
		{
			get { return m_Text; }
			set { SetText(value, true); }
		}

		/// <summary>Sets the text without raising onValueChanged.</summary>
		public void SetTextWithoutNotify(string input)
		{
			SetText(input, false);
		}

		/// <summary>The text component that shows the field's text.</summary>
		public TMP_Text textComponent
		{
			get { return m_TextComponent; }
			set { m_TextComponent = value; }
		}

		/// <summary>The font set with <see cref="SetGlobalFontAsset"/> (or in the prefab).</summary>
		public TMP_FontAsset fontAsset
		{
			get { return m_GlobalFontAsset; }
			set { SetGlobalFontAsset(value); }
		}

		/// <summary>Whether the user can use the field (true by default). Making it non-interactable unfocuses it.</summary>
		public bool interactable
		{
			get { return m_Interactable; }
			set
			{
				if (m_Interactable == value)
				{
					return;
				}
				m_Interactable = value;
				if (!value)
				{
					DeactivateInputField();
				}
			}
		}

		/// <summary>Whether the field has the keyboard focus.</summary>
		public bool isFocused
		{
			get { return m_IsFocused; }
		}

		/// <summary>The caret's index in the text.</summary>
		public int caretPosition
		{
			get { return m_CaretPosition; }
			set { m_CaretPosition = ClampPosition(value); }
		}

		/// <summary>The other end of the selected span (equal to the caret when nothing is selected).</summary>
		public int selectionAnchorPosition
		{
			get { return m_SelectionAnchorPosition; }
			set { m_SelectionAnchorPosition = ClampPosition(value); }
		}

		public OnChangeEvent onValueChanged
		{
			get { return m_OnValueChanged ?? (m_OnValueChanged = new OnChangeEvent()); }
			set { m_OnValueChanged = value; }
		}

		public SubmitEvent onSubmit
		{
			get { return m_OnSubmit ?? (m_OnSubmit = new SubmitEvent()); }
			set { m_OnSubmit = value; }
		}

		public SelectionEvent onSelect
		{
			get { return m_OnSelect ?? (m_OnSelect = new SelectionEvent()); }
			set { m_OnSelect = value; }
		}

		public SelectionEvent onDeselect
		{
			get { return m_OnDeselect ?? (m_OnDeselect = new SelectionEvent()); }
			set { m_OnDeselect = value; }
		}

		/// <summary>Focuses the field and raises onSelect with the text; does nothing when it is already focused or cannot be used.</summary>
		public void ActivateInputField()
		{
			if (m_IsFocused || !CanBeUsed())
			{
				return;
			}
			m_IsFocused = true;
			m_CaretPosition = m_SelectionAnchorPosition = Length;
			onSelect.Invoke(m_Text);
		}

		/// <summary>Unfocuses the field and raises onDeselect with the text; does nothing when it is not focused.</summary>
		public void DeactivateInputField(bool clearSelection = false)
		{
			if (!m_IsFocused)
			{
				return;
			}
			m_IsFocused = false;
			if (clearSelection)
			{
				m_SelectionAnchorPosition = m_CaretPosition;
			}
			onDeselect.Invoke(m_Text);
		}

		/// <summary>
		/// Moves the caret to the end of its line, or with <paramref name="ctrl"/> to the end of the text.
		/// With <paramref name="shift"/> the selection anchor stays, so the span between is selected.
		/// </summary>
		public void MoveToEndOfLine(bool shift, bool ctrl)
		{
			int end;
			if (ctrl)
			{
				end = Length;
			}
			else
			{
				int newline = (m_Text ?? string.Empty).IndexOf('\n', ClampPosition(m_CaretPosition));
				end = newline < 0 ? Length : newline;
			}
			m_CaretPosition = end;
			if (!shift)
			{
				m_SelectionAnchorPosition = end;
			}
		}

		/// <summary>Makes <paramref name="fontAsset"/> the field's font and the font of its text component.</summary>
		public void SetGlobalFontAsset(TMP_FontAsset fontAsset)
		{
			m_GlobalFontAsset = fontAsset;
			if (m_TextComponent != null)
			{
				m_TextComponent.font = fontAsset;
			}
		}

		/// <summary>
		/// Stand-in only (the user typing): inserts <paramref name="characters"/> at the caret, replacing the selected
		/// span, and raises onValueChanged. Returns false (and changes nothing) when the field is not focused or cannot be used.
		/// </summary>
		public bool TypeText(string characters)
		{
			if (!m_IsFocused || !CanBeUsed() || string.IsNullOrEmpty(characters))
			{
				return false;
			}
			int start = Math.Min(ClampPosition(m_CaretPosition), ClampPosition(m_SelectionAnchorPosition));
			int end = Math.Max(ClampPosition(m_CaretPosition), ClampPosition(m_SelectionAnchorPosition));
			string current = m_Text ?? string.Empty;
			string newText = current.Substring(0, start) + characters + current.Substring(end);
			SetText(newText, true);
			m_CaretPosition = m_SelectionAnchorPosition = start + characters.Length;
			return true;
		}

		/// <summary>
		/// Stand-in only (the user pressing Enter): raises onSubmit with the text. Returns false (and raises nothing)
		/// when the field is not focused or cannot be used.
		/// </summary>
		public bool SubmitText()
		{
			if (!m_IsFocused || !CanBeUsed())
			{
				return false;
			}
			onSubmit.Invoke(m_Text);
			return true;
		}

		/// <summary>Selected in the EventSystem: focuses the field.</summary>
		public virtual void OnSelect(BaseEventData eventData)
		{
			ActivateInputField();
		}

		/// <summary>Deselected in the EventSystem: unfocuses the field.</summary>
		public virtual void OnDeselect(BaseEventData eventData)
		{
			DeactivateInputField();
		}

		protected virtual void OnDisable()
		{
			DeactivateInputField();
		}

		private void SetText(string value, bool sendCallback)
		{
			string newText = value ?? string.Empty;
			if (newText == m_Text)
			{
				return;
			}
			m_Text = newText;
			m_CaretPosition = ClampPosition(m_CaretPosition);
			m_SelectionAnchorPosition = ClampPosition(m_SelectionAnchorPosition);
			if (m_TextComponent != null)
			{
				m_TextComponent.text = newText;
			}
			if (sendCallback)
			{
				onValueChanged.Invoke(newText);
			}
		}

		private bool CanBeUsed()
		{
			return m_Interactable && enabled && gameObject.activeInHierarchy;
		}

		private int Length
		{
			get { return m_Text == null ? 0 : m_Text.Length; }
		}

		private int ClampPosition(int position)
		{
			return position < 0 ? 0 : (position > Length ? Length : position);
		}
	}
}
