using Carbon.Core;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class PropertyBindingTests : BindingTestHost
	{
		[Fact]
		public void LabelShowsTitleAndFollowsChanges()
		{
			UILabel label = Label(Property("Title", "Text"));
			Run();
			Assert.Equal("hi", label.Text);

			mModel.Title.Value = "yo";
			Host.RunFrame();
			Assert.Equal("yo", label.GetComponentInChildren<TextMeshProUGUI>().text);
		}

		[Theory]
		[InlineData("Count", "IntToString", "5")]
		[InlineData("Amount", "FloatToString", "2")]
		[InlineData("Health", "RangeToString", "3/4")]
		[InlineData("Kind", "EnumToString", "B")]
		[InlineData("Count", "AsString", "5")]
		[InlineData("Count", "IntAddOneToString", "6")]
		[InlineData("Title", "None", "hi")]
		[InlineData("Title", "", "hi")]
		[InlineData("Missing", null, "keep")]
		public void ConverterNameDecidesWhatReachesTheView(string model, string converter, string shown)
		{
			UILabel label = Label(Property(model, "Text", converter));
			// The preset text shows that a binding to a member the model lacks leaves the view
			// untouched. "None" and an empty converter name both pass the value through as it is.
			label.Text = "keep";
			Run();
			Assert.Equal(shown, label.Text);
		}

		[Fact]
		public void ConvertToTextureLoadsFromBundleAndReleasesPrevious()
		{
			mModel.Image.Value = new StreamableAssetDescriptor("binding", "a.png");
			UITexture view = View<UITexture>(null, UIDataBindingData.ContextType.Inherited, "", Property("Image", "Texture", "ConvertToTexture"));
			Run();
			Texture first = view.Texture;
			Assert.Equal(("a", 2), (first.name, first.width));

			mModel.Image.Value = new StreamableAssetDescriptor("binding", "b.png");
			Host.RunFrame();
			// The old texture is released only once unused assets are unloaded, so a frame must
			// run on each side of the unload.
			UIService.Instance.UnloadUnusedAssets();
			Host.RunFrame();
			Assert.Equal("b", view.Texture.name);
			// Unity's overloaded == reports a destroyed object as null, while Assert.Null would
			// still see the live C# reference.
			Assert.True(first == null);

			Model other = Model.Make();
			other.Image.Value = new StreamableAssetDescriptor("binding", "a.png");
			UIDataBinding binding = new UIDataBinding(Property("Image", "Texture", "ConvertToTexture"));
			binding.Setup(view, typeof(Model));
			binding.Process(other);
			Texture loaded = view.Texture;
			// Processing null clears the view and leaves the previously loaded texture
			// unreferenced.
			binding.Process(null);
			UIService.Instance.UnloadUnusedAssets();
			Assert.Null(view.Texture);
			Assert.True(loaded == null);
		}

		[Theory]
		[InlineData("Formatter/Format", null, "f:hi")]
		[InlineData("Formatter/Number", "IntAddOneToString", "6")]
		public void FunctionBindingSetsAncestorHandlerResultEachUpdate(string handler, string converter, string shown)
		{
			Box parent = Create<Box>("Parent");
			parent.gameObject.AddComponent<Formatter>();
			UILabel label = View<UILabel>(parent, UIDataBindingData.ContextType.Inherited, "", Def(UIDataBinding.BindingType.Function, handler, null, converter));
			Run();
			// Overwriting the text shows that a function binding writes its handler's result on
			// every update, not only on change.
			label.Text = "x";
			Host.RunFrame();
			Assert.Equal(shown, label.Text);
		}

		[Fact]
		public void MethodBindingSetsDataMethodResult()
		{
			UILabel label = Label(Def(UIDataBinding.BindingType.Method, null, "Describe"));
			Run();
			Assert.Equal("UILabel:hi", label.Text);

			UIDataBinding binding = new UIDataBinding(Def(UIDataBinding.BindingType.Method, null, "Describe"));
			binding.Setup(label, typeof(Model));
			binding.Process(Model.Make("other"));
			Assert.Equal("UILabel:other", label.Text);
			// A method binding given no data writes null, not the previous result.
			binding.Process(null);
			Assert.Null(label.Text);
		}

		[Fact]
		public void BindingWithoutWrapperIsSkipped()
		{
			// The first definition names no model member. It must be skipped without stopping the
			// valid binding after it.
			UILabel label = Label(Def(UIDataBinding.BindingType.Value, null), Property("Title", "Text"));
			Run();
			Assert.Equal("hi", label.Text);
		}

		[Fact]
		public void EventBindingCallsModelHandlerOnClick()
		{
			UIButton button = View<UIButton>(null, UIDataBindingData.ContextType.Inherited, "", Event("OnClicked", UIEvent.EventType.LeftClick));
			Run();
			// Enter, down and up together make the left click that the event binding listens for.
			PointerEventData click = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
			button.OnPointerEnter(click);
			button.OnPointerDown(click);
			button.OnPointerUp(click);
			Assert.Equal(1, mModel.Clicks);
		}

		[Fact]
		public void ExceptionInUpdateIsLoggedAndNextFrameRunsAgain()
		{
			// An unknown converter throws inside the binder. The error is logged, and the next
			// frame still updates the other labels.
			Label(Property("Count", "Text", "NoSuchConverter"));
			UILabel label = Label(Property("Title", "Text"));
			Run();
			Assert.Contains(mLog, line => line.StartsWith("Error: [DataBinder] System.NullReferenceException"));

			mModel.Title.Value = "next";
			Host.RunFrame();
			Assert.Equal("next", label.Text);
		}
	}
}
