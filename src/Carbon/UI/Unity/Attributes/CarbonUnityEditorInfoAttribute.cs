namespace Carbon.UI.Unity
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Inherited = true so subclasses of an annotated class also carry it; AllowMultiple keeps its
    /// default of false, so each target takes one.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Method |
        AttributeTargets.Property |
        AttributeTargets.Field,
        Inherited = true)]

    public class CarbonUnityEditorInfoAttribute : PropertyAttribute
    {
        /// <summary>
        /// Dispaly String For Custom Inspector GUI.
        /// </summary>
        public string DisplayText = string.Empty;

        /// <summary>
        /// Custom Height For Your Help Text.
        /// </summary>
        public float DisplayHeight;

        /// <summary>
        /// Initializes a new instance of the <see cref="CarbonUnityEditorInfoAttribute"/> class.
        /// Custom Height Version.
        /// </summary>
        /// <param name="displayText">Help message.</param>
        /// <param name="displayHeight">Custom height.</param>
        public CarbonUnityEditorInfoAttribute(string displayText, float displayHeight)
        {
            this.DisplayText       = displayText;
            this.DisplayHeight     = displayHeight;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CarbonUnityEditorInfoAttribute"/> class.
        /// Normal Text Version.
        /// </summary>
        /// <param name="displayText">Help message.</param>
        public CarbonUnityEditorInfoAttribute(string displayText)
        {
            // DisplayHeight stays 0 with this constructor, so a zero height marks the text-only
            // form.
            this.DisplayText = displayText;
        }
    }
}
