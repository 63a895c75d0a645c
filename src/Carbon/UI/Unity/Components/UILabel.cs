/*
 * Displays a text string in a child TextMeshPro field, optionally passing it through a format
 * string, and exposes that text and its colour as data-bindable properties. While initialized, the
 * label is registered with the UI service as a localizable component. Localization hands back a
 * translated string through SetLocalizedText, which replaces either the format string or the text
 * itself, and can swap the font. The label also reports preferred layout sizes, and can animate a
 * number from a start value toward an end value.
 */
using System;
using System.Collections;

using UnityEngine;

using TMPro;
using UnityEngine.UI;

using Carbon.Core.Unity;
using Carbon.Localization.Core;
using Carbon.Presentation.Unity;


// ReSharper disable once CheckNamespace
namespace Carbon.UI.Unity
{
    public class UILabel : UIWidgetComponent, ILayoutElement, ILocalizableComponent, ITextDisplayer, IUIIncrementalComponent
    {
        /// <summary>
        /// Serialized copy of the colour; the Color property writes it through to the text field.
        /// </summary>
        [SerializeField]
        [LinkedProperty("Color")]
        protected Color m_Color = Color.white;

        [SerializeField]
        private string m_FormatString;

        /// <summary>
        /// The LocID setter stores here instead of m_TextLocID whenever m_FormatString is
        /// non-empty, and the LocID getter prefers this value when it is set.
        /// </summary>
        [Tooltip("This loc id is used for the formating of databound labels")]
        [SerializeField]
        [LocalizeField]
        private string m_FormatLocID;

        [SerializeField]
        protected TextMeshProUGUI m_TextField;

        /// <summary>
        /// When true, preferredWidth and preferredHeight come from the rendered text's preferred
        /// size; when false, they come from the RectTransform's sizeDelta.
        /// </summary>
        [SerializeField]
        private bool m_UseTextSizeForLayout = true;

        [SerializeField]
        [LinkedProperty("Text")]
        protected string m_Text;

        [Tooltip("This loc id is used for the formating of labels that are not databound")]
        [SerializeField]
        [LocalizeField]
        private string m_TextLocID;

        [SerializeField]
        private bool m_AllowAnimateColor;

        public delegate void OnTextChanged();

        [SerializeField] private bool m_IgnoredByLocalization;

        [SerializeField] private bool m_DefaultAutosizeOn = false;

        /// <summary>
        /// Localization treats the label as unused when m_IgnoredByLocalization is ticked.
        /// </summary>
        bool ILocalizableComponent.IsUsed => !m_IgnoredByLocalization;

        [SerializeField]
        [Tooltip("If set, it'll disable auto size when changed the language")] private bool m_DisableAutosize = false;

        [DataBindable]
        public String Text
        {
            set
            {
                // Equal values return early, so setting the same string fires no UI events. Both
                // UpdateText and OnTextchanged run only when a text field exists and its shown
                // text differs from the new raw value.
                if (m_Text != value)
                {
                    m_Text = value;
                    if (m_TextField != null && m_TextField.text != value)
                    {
                        UpdateText();

                        if (OnTextchanged != null)
                        {
                            OnTextchanged();
                        }
                    }
                }
            }
            get
            {
                return m_Text;
            }
        }

        [DataBindable]
        public Color Color
        {
            set
            {
                m_Color = value;
                // m_Color is stored even without a text field, so the value is not lost if the
                // field is assigned later.
                if (m_TextField != null && m_TextField.color != value)
                {
                    m_TextField.color = value;
                }
            }
            get
            {
                return m_Color;
            }
        }

        string ILocalizableComponent.LocID
        {
            // Example: with m_FormatLocID "A" and m_TextLocID "B", the getter returns "A"; with
            // m_FormatLocID empty, it returns "B".
            get => string.IsNullOrEmpty(m_FormatLocID) ? m_TextLocID : m_FormatLocID;
            set
            {
                if (string.IsNullOrEmpty(m_FormatString))
                {
                    m_TextLocID = value;
                }
                else
                {
                    m_FormatLocID = value;
                }
            }
        }

        GameObject ILocalizableComponent.ReferenceObject { get => gameObject; }


        public TMP_FontAsset DefaultFont { get; private set; }
        public float DefaultFontSize { get; private set; }
        /// <summary>
        /// True when either a literal format string or a format loc id is present.
        /// </summary>
        public bool UsesFormating => !string.IsNullOrEmpty(m_FormatString) || !string.IsNullOrEmpty(m_FormatLocID);

        public OnTextChanged OnTextchanged;


        /// <summary>
        /// Falls back to the first TextMeshProUGUI in the children, including inactive ones. The
        /// font and size captured here are the defaults that SetFontAssetImplement passes to
        /// auto-size handling after a font swap.
        /// </summary>
        protected void Awake()
        {
            if (m_TextField == null)
            {
                m_TextField = GetComponentInChildren<TextMeshProUGUI>(true);
            }

            if (m_TextField != null)
            {
                DefaultFont = m_TextField.font;
                DefaultFontSize = m_TextField.fontSize;
            }

            Debug.Assert(m_TextField != null, "[TP] Expected m_TextField to have a value assigned");
        }


        #region ILayoutElement Interface

        public void CalculateLayoutInputHorizontal() { }
        public void CalculateLayoutInputVertical() { }

        /// <summary>
        /// Returning -1 for both flexible sizes tells layout groups that the label does not take
        /// part in distributing spare space.
        /// </summary>
        public float flexibleHeight
        {
            get
            {
                return -1;
            }
        }

        public float flexibleWidth
        {
            get
            {
                return -1;
            }
        }

        public int layoutPriority
        {
            get { return 0; }
        }

        public float minHeight
        {
            get
            {
                return 0;
            }
        }

        public float minWidth
        {
            get
            {
                return 0;
            }
        }

        public float preferredHeight
        {
            get
            {
                // Dereferences m_TextField without a null check, so Awake must have found a text
                // field before layout asks for sizes.
                return m_UseTextSizeForLayout ? m_TextField.GetPreferredValues().y : RectTransform.sizeDelta.y;
            }
        }

        public float preferredWidth
        {
            get
            {
                return m_UseTextSizeForLayout ? m_TextField.GetPreferredValues().x : RectTransform.sizeDelta.x;
            }
        }

        #endregion // ILayoutElement Interface


        #region ILocalizableComponent Interface

        string ILocalizableComponent.GetTextToLocalize()
        {
            // A formatted label sends its format string for translation, and a plain label sends
            // its raw text.
            return string.IsNullOrEmpty(m_FormatString) ? m_Text : m_FormatString;
        }

        void ILocalizableComponent.SetLocalizedText(string localizedText)
        {
            // With a format loc id, the translation becomes the new format string and the current
            // text is reapplied through it. Otherwise, the translation goes through the Text
            // setter and replaces the text.
            if (!string.IsNullOrEmpty(m_FormatLocID))
            {
                m_FormatString = localizedText;
                UpdateText();
            }
            else
            {
                Text = localizedText;
            }
        }

        void ILocalizableComponent.SetFontAsset(TMP_FontAsset fontAsset)
        {
            SetFontAssetImplement(fontAsset);
        }


        protected virtual void SetFontAssetImplement(TMP_FontAsset fontAsset)
        {
            // Skipped when the font is already assigned, so auto-size settings are recomputed only
            // on a real font change.
            if (m_TextField != null && m_TextField.font != fontAsset)
            {
                m_TextField.font = fontAsset;
                UILocalizationHelper.SetTextAutoSize(m_TextField, DefaultFont, m_DisableAutosize, m_DefaultAutosizeOn);
            }
        }
        #endregion // ILocalizableComponent Interface            


        protected override void Initialize()
        {
            base.Initialize();

            // Registration is paired with the unregister call in Deinitialize, which runs before
            // the base teardown.
            UIService.Instance.Register<ILocalizableComponent>(this);
        }

        protected override void Deinitialize()
        {
            UIService.Instance.Unregister<ILocalizableComponent>(this);

            base.Deinitialize();
        }

        void UpdateText()
        {
            // The change events fire before the text field is updated, and they carry the raw
            // m_Text rather than the formatted string.
            FireEvent(UIChangeEvent.Get(this, 0, 0));
            FireEvent(UITextChangeEvent.Get(this, m_Text));

            // Example: with format "{0} pts" and m_Text "12", the field shows "12 pts"; with no
            // format, it shows "12".
            m_TextField.text = string.IsNullOrEmpty(m_FormatString) ? m_Text : String.Format(m_FormatString, m_Text);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            if (m_AllowAnimateColor)
            {
                // The coroutine is started on every enable; Unity stops a behaviour's coroutines
                // when it is disabled, so they do not pile up.
                StartCoroutine(UpdateAnimatedColor());
            }
        }

        /// <summary>
        /// Reassigns the stored colour through the Color setter every frame, so an animation that
        /// writes m_Color is pushed to the text field.
        /// </summary>
        IEnumerator UpdateAnimatedColor()
        {
            while (true)
            {
                Color = m_Color;
                yield return null;
            }
        }


        void IUIIncrementalComponent.SetIncrementalOutput(float starting, float ending, float maxValue, float percent, bool increasing)
        {
            // Linear interpolation; for example, starting 10, ending 20 and percent 0.25 give
            // 12.5.
            float final = starting + ((ending - starting) * percent);
            if (!string.IsNullOrEmpty(m_FormatString))
            {
                Text = final.ToString();
                // After the Text setter has formatted the string form of the number, the field is
                // rewritten by formatting the float itself, so numeric format specifiers such as
                // "{0:N0}" apply.
                m_TextField.text = string.Format(m_FormatString, final);
            }
            else
            {
                Text = final.ToString();
            }
        }

        void ILocalizableComponent.RefreshUILayout()
        {
            // Toggling an active object off and on forces Unity to rebuild its layout. Inactive
            // objects are left untouched.
            if (gameObject.activeSelf == true)
            {
                gameObject.SetActive(false);
                gameObject.SetActive(true);
            }
        }
    }
}
