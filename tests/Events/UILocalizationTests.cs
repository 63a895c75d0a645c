/*
 * Tests how components take part in localization. The test class registers itself with UIService
 * as the registrar for ILocalizableComponent, so mRegistered holds exactly the components the
 * service reports, and it unregisters in Dispose. New builds a component of the named kind with a
 * text field, seeded text and a loc ID, activates it, and records its later disable and enable
 * events. Further tests cover UILocalizationHelper's auto-size and font-size rules and its check
 * for data-bound text.
 */
using System;
using System.Collections.Generic;
using Carbon.UI.Unity;
using TMPro;
using UnityEngine;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class UILocalizationTests : UITestHost, IComponentRegistrar<ILocalizableComponent>
	{
		private readonly List<ILocalizableComponent> mRegistered = new List<ILocalizableComponent>();
		private readonly List<string> mSeen = new List<string>();
		private readonly TMP_FontAsset mOther = ScriptableObject.CreateInstance<TMP_FontAsset>();
		private TMP_Text mText;
		/// <summary>
		/// mShown reads the text the user sees, which for a text input is the input field's text
		/// rather than the text component's.
		/// </summary>
		private Func<string> mShown;

		public UILocalizationTests()
		{
			UIService.Instance.AddRegistrar<ILocalizableComponent>(this);
		}

		public override void Dispose()
		{
			UIService.Instance.RemoveRegistrar<ILocalizableComponent>(this);
			base.Dispose();
		}

		void IComponentRegistrar<ILocalizableComponent>.Register(ILocalizableComponent component) => mRegistered.Add(component);
		void IComponentRegistrar<ILocalizableComponent>.Unregister(ILocalizableComponent component) => mRegistered.Remove(component);

		private UIComponent New(string kind)
		{
			UIComponent c = kind switch
			{
				"UIButton" => Create<UIButton>(kind, null, false),
				"UILabel" => Create<UILabel>(kind, null, false),
				"UIListItem" => Create<UIListItem>(kind, null, false),
				"UITextInput" => Create<UITextInput>(kind, null, false),
				_ => Create<UIScrollView>(kind, null, false),
			};
			// A text input keeps its text component inside the style's input field, so the style,
			// field and text are all wired before activation.
			if (c is UITextInput)
			{
				UITextInputStyle style = Create<UITextInputStyle>("Style", c);
				TMP_InputField field = Create<TMP_InputField>("Field", style);
				Host.SetField(c, "m_StyleInstance", style);
				Host.SetField(c, "m_TextInput", field);
				Host.SetField(field, "m_TextComponent", mText = Create<TextMeshProUGUI>("Text", field));
				mShown = () => field.text;
			}
			else if (!(c is UIScrollView))
			{
				Host.SetField(c, "m_TextField", mText = Create<TextMeshProUGUI>("Text", c));
				mShown = () => mText.text;
			}
			if (mText != null)
			{
				Host.SetField(c, "m_Text", "Hello");
				// UILabel keeps its ID in m_TextLocID; the other kinds use m_LocID.
				Host.SetField(c, c is UILabel ? "m_TextLocID" : "m_LocID", "loc");
			}
			c.gameObject.SetActive(true);
			Host.RunFrame();
			// These handlers are added after the first frame, so only later disable and enable
			// events are recorded.
			c.RegisterEvent(UIEvent.EventType.GameObjectOnDisable, e => mSeen.Add("off"));
			c.RegisterEvent(UIEvent.EventType.GameObjectOnEnable, e => mSeen.Add("on"));
			return c;
		}

		[Theory]
		[InlineData("UIButton")]
		[InlineData("UILabel")]
		[InlineData("UIListItem")]
		[InlineData("UITextInput")]
		[InlineData("UIScrollView")]
		public void ComponentRegistersOnInitialisationAndUnregistersOnTeardown(string kind)
		{
			UIComponent component = New(kind);
			// Each kind, including the scroll view with no text, registers once on initialisation
			// and is removed again by Teardown.
			Assert.Equal(new object[] { component }, mRegistered);

			component.Teardown();

			Assert.Empty(mRegistered);
		}

		[Theory]
		[InlineData("UIButton")]
		[InlineData("UILabel")]
		[InlineData("UIListItem")]
		[InlineData("UITextInput")]
		public void RegistrarLocalisesTextAndFontAndRefreshesLayout(string kind)
		{
			New(kind);
			ILocalizableComponent c = Assert.Single(mRegistered);
			Assert.Equal(("Hello", "loc"), (c.GetTextToLocalize(), c.LocID));

			c.SetLocalizedText("Bonjour");
			c.SetFontAsset(mOther);
			// Refreshing the layout is seen as a disable followed by an enable, and auto sizing
			// ends up on.
			c.RefreshUILayout();

			Assert.Equal("Bonjour", mShown());
			Assert.Same(mOther, mText.font);
			Assert.True(mText.enableAutoSizing);
			Assert.Equal(new[] { "off", "on" }, mSeen);
		}

		/// <summary>
		/// With the default font, the max is 72 and auto sizing is on unless disable is set. With
		/// another font, auto sizing is likewise on unless disabled. Its max keeps the size of 30
		/// unless that size is 0 or defaultAuto is set, in which case it is 72.
		/// </summary>
		[Theory]
		[InlineData(true, false, true, 30, true, 72)]
		[InlineData(true, true, false, 30, false, 72)]
		[InlineData(false, false, false, 30, true, 30)]
		[InlineData(false, true, false, 30, false, 30)]
		[InlineData(false, false, false, 0, true, 72)]
		[InlineData(false, false, true, 30, true, 72)]
		public void SetTextAutoSizeFollowsTheFontRules(bool isDefault, bool disable, bool defaultAuto, float size, bool auto, float max)
		{
			TextMeshProUGUI text = Create<TextMeshProUGUI>("Text");
			TMP_FontAsset defaultFont = ScriptableObject.CreateInstance<TMP_FontAsset>();
			text.font = isDefault ? defaultFont : mOther;
			text.fontSize = size;
			// Starting from the opposite of the expected flag shows the helper actually writes it.
			text.enableAutoSizing = !auto;

			UILocalizationHelper.SetTextAutoSize(text, defaultFont, disable, defaultAuto);

			Assert.Equal((auto, max), (text.enableAutoSizing, text.fontSizeMax));
		}

		[Theory]
		[InlineData(true, 20)]
		[InlineData(false, 30)]
		public void SetTextSizeResetsOnlyTheDefaultFontsSize(bool isDefault, float expected)
		{
			TextMeshProUGUI text = Create<TextMeshProUGUI>("Text");
			TMP_FontAsset defaultFont = ScriptableObject.CreateInstance<TMP_FontAsset>();
			text.font = isDefault ? defaultFont : mOther;
			text.fontSize = 30;

			// Only text using the default font is resized to 20; text in another font keeps 30.
			UILocalizationHelper.SetTextSize(text, defaultFont, 20);

			Assert.Equal(expected, text.fontSize);
		}

		/// <summary>
		/// Only a property binding whose view is Text counts; a Color property, or an event binding
		/// whose view is named Text, gives false.
		/// </summary>
		[Theory]
		[InlineData(true, "Text", true)]
		[InlineData(true, "Color", false)]
		[InlineData(false, "Text", false)]
		public void HasDataBoundTextOnlyForAPropertyBindingOfText(bool property, string view, bool expected)
		{
			UILabel label = Create<UILabel>("Label", null, false);
			Bind(label, UIDataBindingData.ContextType.Inherited, "", "",
				property ? Property("Title", view) : Event("Handle", UIEvent.EventType.Trigger, view));

			Assert.Equal(expected, UILocalizationHelper.HasDataBoundText(label));
		}
	}
}
