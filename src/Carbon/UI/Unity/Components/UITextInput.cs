/*
 * Wraps a TMP_InputField found in the applied style and keeps its text in step with the bindable
 * Text property. The field's change, submit, select and deselect callbacks become UI events and
 * selection changes. It also takes part in localization: the current text is offered for
 * translation, and translated text comes back through Text. A font change reapplies autosize using
 * the font captured in Awake.
 */
using Carbon.Core.Unity;
using Carbon.Localization.Core;
using TMPro;
using UnityEngine;

namespace Carbon.UI.Unity
{
    public class UITextInput : UISelectableComponent<UITextInputStyle>, ILocalizableComponent
    {
        [SerializeField, LinkedProperty("Text")]
        protected string    m_Text = string.Empty;

        [SerializeField, HideInInspector]
        protected TMP_InputField m_TextInput;

        [LocalizeField, SerializeField]
        private string m_LocID;
        
        [Tooltip("If set, will automatically select the text for editting while the game object is active and the ui component is not disabled"), SerializeField]
        private bool m_FocusWhileAvailable;

        [SerializeField]
        private bool m_IgnoredByLocalization;

        [SerializeField]
        private bool m_DefaultAutosizeOn;
        [Tooltip("If set, it'll disable auto size when changed the language")]
        [SerializeField]
        private bool m_DisableAutosize;

        [DataBindable]
        public string Text
        {
            get => m_Text;
            set
            {
                m_Text              = value;
                if (m_TextInput != null)
                {
                    // Assigning the field's text raises its onValueChanged and with it a
                    // UITextChangeEvent, so an unchanged value is not written again.
                    if (m_TextInput.text != value)
                    {
                        m_TextInput.text = value;
                    }
                }
            }
        }

        public override void SetStyle(UITextInputStyle styleInstance) {
            base.SetStyle(styleInstance);
            // Initialize, Awake and Update all use m_TextInput without a null check, so it must be
            // set here or serialized beforehand.
            m_TextInput         = styleInstance.GetComponentInChildren<TMP_InputField>();
            m_TextInput.text    = m_Text;
        }

        protected override void Initialize() {
            base.Initialize();
            RegisterEvent(UIEvent.EventType.ComponentEnabled, OnEnabled);
            RegisterEvent(UIEvent.EventType.ComponentDisabled, OnDisabled);
            m_TextInput.onValueChanged.AddListener(OnValueChanged);
            m_TextInput.onSubmit.AddListener(OnSubmit);
            // Select and deselect from the field set Selected, which fires the base select and
            // deselect events only when the value changes.
            m_TextInput.onSelect.AddListener(OnSelect);
            m_TextInput.onDeselect.AddListener(OnDeselect);

            UIService.Instance.Register<ILocalizableComponent>(this);
        }

        protected override void Deinitialize()
        {
            UIService.Instance.Unregister<ILocalizableComponent>(this);
            base.Deinitialize();
        }

        protected void Awake()
        {
            // Captures the field's original font so SetFontAsset can pass it to the autosize
            // helper after a language switch.
            DefaultFont = m_TextInput.fontAsset;
        }

        protected override void Update() {
            base.Update();
            // While the option is on and the component is not disabled, the field is reactivated
            // and the caret moved to the end every frame, so focus returns after being lost.
            if (m_FocusWhileAvailable && !Disabled)
            {
                m_TextInput.ActivateInputField();
                m_TextInput.MoveToEndOfLine(false, true); 
            }
        }

        private void OnEnabled(UIEvent uiEvent) {
            m_TextInput.ActivateInputField();
        }

        private void OnDisabled(UIEvent uiEvent) {
            m_TextInput.DeactivateInputField();
        }

        private void OnValueChanged(string value) {
            FireEvent(UITextChangeEvent.Get(this, value));
        }

        private void OnSubmit(string value) {
            FireEvent(UISubmitEvent.Get(this));
        }

        private void OnSelect(string value) {
            Selected = true;
        }

        private void OnDeselect(string value) {
            Selected = false;
        }

        public string GetInput() {
            return m_TextInput.text;
        }

        public string ConsumeInput() {
            var text = m_TextInput.text;
            // Clearing the field raises a text change event carrying an empty string.
            m_TextInput.text = string.Empty;
            return text;
        }

        public void ClearInput(UIEvent uiEvent)
        {
            m_TextInput.text = string.Empty;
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
            // Acts only when the font differs, then resets autosize through the helper using
            // DefaultFont and the two autosize flags.
            if (m_TextInput != null && m_TextInput.textComponent.font != fontAsset)
            {
                m_TextInput.SetGlobalFontAsset(fontAsset);
                UILocalizationHelper.SetTextAutoSize(m_TextInput.textComponent, DefaultFont, m_DisableAutosize, m_DefaultAutosizeOn);
            }
        }

        void ILocalizableComponent.RefreshUILayout()
        {
            // Turning an active object off and on runs its disable and enable callbacks again; an
            // inactive object is left as it is.
            if (gameObject.activeSelf)
            {
               gameObject.SetActive(false);
               gameObject.SetActive(true);
            }
        }

        string ILocalizableComponent.LocID
        {
            get => m_LocID;
            set => m_LocID = value;
        }

        GameObject ILocalizableComponent.ReferenceObject => gameObject;
        public TMP_FontAsset DefaultFont { get; private set; }

        /// <summary>
        /// Returns false when m_IgnoredByLocalization is set.
        /// </summary>
        bool ILocalizableComponent.IsUsed => !m_IgnoredByLocalization;
    }
}
