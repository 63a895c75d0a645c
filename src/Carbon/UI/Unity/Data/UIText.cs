/*
 * Holds a localisation key and serves its translated text. Reading Value returns the translation,
 * while equality still compares the raw key. Translation happens on every connect and again when
 * RefreshLocalizedValue is called. A key with no translation is shown as-is.
 */
using Carbon.UI;
using Carbon.Attributes;

namespace Carbon.UI.Unity
{
    /// <summary>
    /// Helper class for UI data wrapping
    /// </summary>
    [DataModelObject]
    public class UIText : UIValue<string>
    {
        protected override string GetInternalValue()
        {
            return mLocalisedString;
        }

        protected override UIDataProfileSampleNames ProfileSampleNames
        {
            get { return UIDataProfileSampleNameProvider<UIText>.SampleNames; }
        }

        public override bool Equals(string value)
        {
            // Compares the stored key, not the localised text that Value returns. Assigning the
            // same key to a connected instance therefore does nothing.
            return mValue == value;
        }

        //-------------------------------------------------------------------------- PRIVATE
        private string mLocalisedString = string.Empty;

        //-------------------------------------------------------------------------- INIT
        public UIText()
        {
            // Registration runs after the base constructor has already connected the default value
            // and attempted to localise it.
            UIService.Instance.Register(this);
        }

        protected override void OnConnect()
        {
            base.OnConnect();

            if (UIService.Instance.LocalizationService.TryLocalize(mValue, out mLocalisedString) == false)
            {
                mLocalisedString = mValue;
            }
        }

        //-------------------------------------------------------------------------- API
        /// <summary>
        /// After UIService.LocalizationService.CurrentContext has changed we can refresh the localised text here
        /// </summary>
        public void RefreshLocalizedValue() /* Internal Use Only */
        {
            // Only a successful lookup marks the datum dirty. A failed lookup falls back to the
            // key without forcing a refresh.
            if (UIService.Instance.LocalizationService.TryLocalize(mValue, out mLocalisedString))
                SetDirty();
            else
                mLocalisedString = mValue;
        }
    }
}
