/*
 * A list entry button that shows a string in a child TextMeshPro label and a texture in a child
 * UITexture, and takes part in localization. The Text and Texture setters store the value and push
 * it to the child, which is looked up lazily as the first match under the object. Awake replays
 * the serialized values through those setters and records the starting font. Initialize registers
 * with UIService so localization can read m_Text, write back translated text, swap fonts and
 * refresh layout; Deinitialize removes the registration.
 */
using Carbon.Attributes;
using Carbon.Core;
using Carbon.Core.Unity;
using Carbon.Localization.Core;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Carbon.UI.Unity
{
	public class UIListItem : UIButtonBase<UIButtonStyle>, ILocalizableComponent
	{
		[SerializeField] protected TextMeshProUGUI m_TextField;

		[CarbonUnityEditorInfo("The UITexture the button writes any texture input to. " +
			"Will grab the first UITexture found under the button in the hierarchy, so may cause collision with another element.")]
		[SerializeField, HideInInspector] private UITexture m_UITexture;

		[CarbonUnityEditorInfo("The textfield the button writes any text input to. " +
			"Will grab the first text field found under the button in the hierarchy, so may cause collision with another element.")]
		[SerializeField, HideInInspector, LinkedProperty(nameof(Text))] protected string m_Text;
		[SerializeField, LinkedProperty(nameof(Texture))] protected Texture m_Texture;

		[SerializeField, LocalizeField] private string m_LocID;
		[SerializeField] private bool m_IgnoredByLocalization;
		[SerializeField] private bool m_DefaultAutosizeOn;
		[SerializeField, Tooltip("If set, it'll disable auto size when changed the language")] private bool m_DisableAutosize;

		bool ILocalizableComponent.IsUsed => !m_IgnoredByLocalization;
		GameObject ILocalizableComponent.ReferenceObject => gameObject;
		string ILocalizableComponent.LocID { get => m_LocID; set => m_LocID = value; }

		public TMP_FontAsset DefaultFont { get; private set; }

		/// <summary>
		/// Found once, including inactive children, and cached in the serialized field. Awake
		/// always reads this property, so the coroutine started in OnEnable finds the field already
		/// filled.
		/// </summary>
		private TextMeshProUGUI TextField => m_TextField ??= GetComponentInChildren<TextMeshProUGUI>(true);
		private UITexture UITexture => m_UITexture ??= GetComponentInChildren<UITexture>(true);

		[DataBindable]
		public string Text
		{
			get => m_Text;
			set
			{
				m_Text = value;
				if (TextField != null)
				{
					TextField.text = value;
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
			get => m_Texture;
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

		public int Index { get; set; }

		protected void Awake()
		{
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
				// Captured before any localized font swap, so SetTextAutoSize is always given the
				// original font.
				DefaultFont = TextField.font;
			}
		}

		protected override void Initialize()
		{
			base.Initialize();
			UIService.Instance.Register<ILocalizableComponent>(this);
		}

		protected override void Deinitialize()
		{
			UIService.Instance.Unregister<ILocalizableComponent>(this);
			base.Deinitialize();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (m_TextField != null)
			{
				// Restarted on every enable because Unity stops a behaviour's coroutines when its
				// object is deactivated.
				StartCoroutine(HandleUpdatingText());
			}
		}

		/// <summary>
		/// Rewrites the label from m_Text every frame while enabled, so text written straight to
		/// the TextMeshPro component is replaced on the next frame.
		/// </summary>
		private IEnumerator HandleUpdatingText()
		{
			while (true)
			{
				m_TextField.text = m_Text;
				yield return null;
			}
		}

		void ILocalizableComponent.SetFontAsset(TMP_FontAsset fontAsset)
		{
			// The autosize call is skipped when the font is already in use, so repeated language
			// refreshes with the same font leave sizing alone.
			if (TextField != null && TextField.font != fontAsset)
			{
				TextField.font = fontAsset;
				UILocalizationHelper.SetTextAutoSize(TextField, DefaultFont, m_DisableAutosize, m_DefaultAutosizeOn);
			}
		}

		string ILocalizableComponent.GetTextToLocalize() => m_Text;

		void ILocalizableComponent.SetLocalizedText(string localizedText) => Text = localizedText;

		void ILocalizableComponent.RefreshUILayout()
		{
			// Refreshing only Visual list item
			if (this != null && gameObject.activeSelf)
			{
				// Turning the object off and on runs OnDisable and OnEnable, which restarts the
				// text coroutine; the this != null check uses Unity's destroyed-object comparison.
				gameObject.SetActive(false);
				gameObject.SetActive(true);
			}
		}
    }
}
