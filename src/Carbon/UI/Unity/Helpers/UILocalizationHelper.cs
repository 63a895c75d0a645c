using Carbon.UI;
using Carbon.UI.Unity;
using TMPro;

namespace Carbon.UI.Unity
{
	public static class UILocalizationHelper
	{
		private const string kTextViewPropertyName = "Text";

		/// <summary>
		/// True only for a UIComponent with a Property binding that targets the "Text" view
		/// property.
		/// </summary>
		public static bool HasDataBoundText(ILocalizableComponent localizableComponent)
		{
			var uiComponent = localizableComponent as UIComponent;
			if (uiComponent == null)
			{
				return false;
			}
			
			foreach (UIComponentBindingGroupDef bindingGroup in uiComponent.SerializedBindingData.DataBindingGroups)
			{
				foreach (UIComponentBindingDef dataBinding in bindingGroup.DataBindings)
				{
					if (dataBinding.Type == UIDataBinding.BindingType.Property && 
					    dataBinding.ViewPropertyName == kTextViewPropertyName)
					{
						return true;
					}
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Set the overflow behaviour of text that will be re-localized (e.g. text that changes its language between different releases – English might be a lot shorter than French)
		/// </summary>
		/// <param name="disableAutoSize">Disables autosize, allowing text to go overflow.</param>
		/// <param name="isDefaultFontAutoSize">Are we using autosize when the font is the default(English) font?</param>
		public static void SetTextAutoSize(TMP_Text textComponent, TMP_FontAsset defaultFont, bool disableAutoSize, bool isDefaultFontAutoSize = false)
		{
			// With the default font, auto-sizing depends only on isDefaultFontAutoSize, and
			// disableAutoSize is ignored.
			if (textComponent.font == defaultFont)
			{
				textComponent.enableAutoSizing = isDefaultFontAutoSize;
			}
			else
			{
				// Read before auto-sizing is switched on, so the prefab's size can become the
				// auto-size maximum.
				var initialFontSize = textComponent.fontSize;
				
				textComponent.enableAutoSizing = !disableAutoSize;
				textComponent.fontSizeMax = isDefaultFontAutoSize ? textComponent.fontSizeMax : initialFontSize == 0.0f ? textComponent.fontSizeMax : initialFontSize; // if fontSize is not set on prefab after auto-sizing, then don't change the fontsize!
			}
		}
		
		/// <summary>
		/// Set the font size of texts that will not be re-localized (e.g. Roman font).
		/// </summary>
		public static void SetTextSize(TMP_Text textComponent, TMP_FontAsset defaultFont, float defaultFontSize)
		{
			// Texts in any other font keep their size.
			if (textComponent.font == defaultFont)
			{
				textComponent.fontSize = defaultFontSize;
			}
		}
	}
	}
