/*
 * Adds text, texture, toggle or radio selection and localization to a clickable button. Text and
 * texture are stored in serialized fields and pushed to a child TextMeshProUGUI or UITexture,
 * which is found in the hierarchy on first use. Initialize registers the button with the
 * localization service and, for Radio behaviour, adds it to a static group map shared by every
 * UIButton; Deinitialize undoes both. On pointer release, Toggle or Radio selection is applied
 * first, and then the base class fires the click.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Carbon.Localization.Core;

namespace Carbon.UI.Unity
{
	public class UIButton : UIButtonBase<UIButtonStyle>, ILocalizableComponent, ITextDisplayer
	{
		/// <summary>
		/// Radio groups keyed by m_Group and shared by all UIButton instances. A button is listed
		/// only if its behaviour was Radio when it initialized, and it is removed on Deinitialize.
		/// </summary>
		protected static Dictionary<int, List<UIButton>> sGroups = new Dictionary<int, List<UIButton>>();
		public enum BehaviorType
		{
			Button,
			Toggle,
			Radio
		}

		[CarbonUnityEditorInfo("The textfield the button writes any text input to. Will grab the first text field found under the button in the hierarchy, so may cause collision with another element.")]
		[SerializeField, HideInInspector]
		protected TextMeshProUGUI m_TextField;
		[CarbonUnityEditorInfo("The UITexture the button writes any texture input to. Will grab the first UITexture found under the button in the hierarchy, so may cause collision with another element.")]
		[SerializeField, HideInInspector]
		UITexture m_UITexture;
		[SerializeField, LinkedProperty("Text")]
		protected string m_Text;
		[SerializeField, LocalizeField]
		string m_LocID;
		[SerializeField, LinkedProperty("Texture")]
		protected Texture m_Texture;
		[SerializeField]
		protected BehaviorType m_Behavior;
		[SerializeField, Range(0, 125)]
		protected int m_Group;
		[SerializeField]
		private bool m_IgnoredByLocalization = false;

		[SerializeField] private bool m_DefaultAutosizeOn;
		[SerializeField, Tooltip("If set, it'll disable auto size when changed the language")] private bool m_DisableAutosize;
		bool ILocalizableComponent.IsUsed => !m_IgnoredByLocalization;

		private TextMeshProUGUI TextField
		{
			get
			{
				return m_TextField != null ? m_TextField : (m_TextField = GetComponentInChildren<TextMeshProUGUI>(true));
			}
		}

		UITexture UITexture
		{
			get
			{
				return m_UITexture != null ? m_UITexture : (m_UITexture = GetComponentInChildren<UITexture>(true));
			}
		}

		[DataBindable]
		public string Text
		{
			get
			{
				return m_Text;
			}
			set
			{
				m_Text = value;

				// Checks the cached field rather than the TextField property, so this setter never
				// searches the hierarchy itself.
				if (m_TextField != null)
				{
					UpdateText();
				}
				else
				{
					Debug.LogError("[TP] Attempting to assign a text value with no text field assigned");
				}
			}
		}

		[DataBindable]
		public Texture Texture
		{
			get
			{
				return m_Texture;
			}
			set
			{
				m_Texture = value;

				if (UITexture != null)
				{
					UITexture.Texture = value;
				}
				else
				{
					Debug.LogError("[TP] Attempting to assign a texture value with no UITexture assigned");
				}
			}
		}

		public BehaviorType Behavior
		{
			get
			{
				return m_Behavior;
			}
			set
			{
				m_Behavior = value;
			}
		}

		GameObject ILocalizableComponent.ReferenceObject => gameObject;
		public TMP_FontAsset DefaultFont { get; private set; }
		string ILocalizableComponent.LocID { get => m_LocID; set => m_LocID = value; }

		protected new void Awake()
		{
			// Reapplies the serialized values through the setters so the child text and texture
			// match them. Empty text and a null texture are left alone.
			if (!string.IsNullOrEmpty(m_Text))
			{
				Text = m_Text;
			}
			if (m_Texture != null)
			{
				Texture = m_Texture;
			}

			if (TextField != null)
			{
				// Remembers the starting font so that SetFontAsset can pass it to the auto-size
				// helper after a language switch.
				DefaultFont = TextField.font;
			}
		}

		protected override void Update()
		{
			base.Update();
			if (m_TextField != null)
			{
				// Copies the text every frame, keeping the label in step with m_Text even when the
				// field was written directly. Unlike UpdateText, this fires no change event.
				m_TextField.text = m_Text;
			}
		}

		protected override void Initialize()
		{
			base.Initialize();
			Text = m_Text;
			if (m_Behavior == BehaviorType.Radio)
			{
				List<UIButton> group;

				if (sGroups.TryGetValue(m_Group, out group))
				{
					group.Add(this);
				}
				else
				{
					sGroups.Add(m_Group, new List<UIButton>{ this });
				}
			}

			UIService.Instance.Register<ILocalizableComponent>(this);
		}

		protected override void Deinitialize()
		{
			UIService.Instance.Unregister<ILocalizableComponent>(this);

			List<UIButton> group;

			if (sGroups.TryGetValue(m_Group, out group))
			{
				group.Remove(this);
			}

			base.Deinitialize();
		}

		private void UpdateText()
		{
			// Fires UITextChangeEvent only when the displayed text actually changes, so assigning
			// the same string again is silent.
			if (m_TextField.text != m_Text)
			{
				m_TextField.text = m_Text;
				FireEvent(UITextChangeEvent.Get(this, m_Text));
			}
		}

		public override void OnPointerUp(PointerEventData eventData)
		{
			// Selection changes only for a full press and release over an enabled button. They
			// happen before base.OnPointerUp fires the click, so click handlers already see the
			// new Selected value.
			if (MouseDownState() && MouseOver && !m_Disabled)
			{
				HandleSelectionBehaviour();
			}

			base.OnPointerUp(eventData);
		}

		private void HandleSelectionBehaviour()
		{
			switch (m_Behavior)
			{
				case BehaviorType.Toggle:
					Selected = !Selected;
					break;
				case BehaviorType.Radio:
					List<UIButton> group;

					if (sGroups.TryGetValue(m_Group, out group))
					{
						foreach (UIButton button in group)
						{
							// Selects only the clicked button and deselects the rest. For example,
							// in group 3 holding A, B and C, clicking B leaves A false, B true and
							// C false. Plain Button behaviour changes nothing.
							button.Selected = button == this;
						}
					}
					break;
			}
		}

		public void PassSelectionBehaviour(UIEvent uiEvent)
		{
			if (!m_Disabled)
			{
				HandleSelectionBehaviour();
			}
		}

		public void SelectedButton(UIEvent uiEvent)
		{
			Selected = true;
		}

		public void DisableButton(UIEvent uiEvent)
		{
			m_Disabled = true;
		}

		public void EnableButton(UIEvent uiEvent)
		{
			m_Disabled = false;
		}

		string ILocalizableComponent.GetTextToLocalize()
		{
			return m_Text;
		}

		void ILocalizableComponent.SetLocalizedText(string localizedText)
		{
			Text = localizedText;
		}

		void ILocalizableComponent.SetFontAsset(TMP_FontAsset fontAsset)
		{
			if (TextField != null && TextField.font != fontAsset)
			{
				TextField.font = fontAsset;
				// Runs only when the font actually changes, so the auto-size settings are not
				// reapplied for the same font.
				UILocalizationHelper.SetTextAutoSize(TextField, DefaultFont, m_DisableAutosize, m_DefaultAutosizeOn);
			}
		}

		void ILocalizableComponent.RefreshUILayout()
		{
			if (gameObject.activeSelf)
			{
				// Turning an active object off and on again runs OnDisable and OnEnable, so their
				// events and layout run again. Inactive objects are left untouched.
				gameObject.SetActive(false);
				gameObject.SetActive(true);
			}
		}
	}
}
