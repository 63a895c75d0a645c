/*
 * Calls UIDataBinder's converters by name through reflection and checks their results. It then
 * checks the reflection helpers that list bindable names, model types, converters, event handlers
 * and data methods, and how a UIData evaluates binding paths. Inline test data cannot hold a Range
 * or a StreamableAssetDescriptor, so the converter test builds them from float pairs and "a|b"
 * strings.
 */
using System.Linq;
using System.Reflection;
using Carbon.Core;
using Carbon.Core.Collections;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class ConverterTests : UITestHost
	{
		[Theory]
		[InlineData("None", null, null)]
		[InlineData("AsString", null, "")]
		[InlineData("IntAddOneToString", 1, "2")]
		[InlineData("Negate", true, false)]
		[InlineData("ConvertToTexture", "binding|a.png", null)]
		[InlineData("ConvertToVideo", "binding|clip.mp4", "clip")]
		[InlineData("ConvertToVideo", "|clip.mp4", null)]
		[InlineData("IsNullOrEmpty", "", true)]
		[InlineData("IsNotNullOrEmpty", "", false)]
		[InlineData("IsZero", 0, true)]
		[InlineData("IsZeroF", 1f, false)]
		[InlineData("IsGreaterThanZeroF", 0.5f, true)]
		[InlineData("IsGreaterThanZeroI", 0, false)]
		[InlineData("IsLessThanZeroI", -1, true)]
		[InlineData("IntToString", 12, "12")]
		[InlineData("StringToInt", "42", 42)]
		[InlineData("StringToInt", "x", -1)]
		[InlineData("RangeToString", new[] { 3f, 4f }, "3/4")]
		[InlineData("RangeToString", new[] { 3f, 0f }, "3")]
		[InlineData("RangeToRangeString", new[] { 3f, 4f }, "3-4")]
		[InlineData("RangeToRangeString", new[] { 4f, 4f }, "4")]
		[InlineData("RangeToFloat", new[] { 1f, 4f }, 0.25f)]
		[InlineData("RangeToFloat", new[] { 1f, 0f }, 0f)]
		[InlineData("FloatToInt", 2.6f, 3)]
		[InlineData("FloatToString", 2.6f, "3")]
		[InlineData("FloatToPercentString", 0.256f, "26%")]
		[InlineData("FloatToDetailedString", 0.44f, "0.4")]
		[InlineData("FloatToDetailedString", 2.6f, "3")]
		[InlineData("FloatToSingleDecimalString", 2.54f, "2.5")]
		[InlineData("BoolToFloat", true, 1f)]
		[InlineData("InverseBoolToFloat", true, 0f)]
		[InlineData("BoolToInt", true, 1)]
		[InlineData("EnumToString", Kind.B, "B")]
		[InlineData("IsAssetValid", "binding|a.png", true)]
		[InlineData("IsAssetValid", "binding|", false)]
		[InlineData("IsAssetInvalid", "|a.png", true)]
		[InlineData("ConvertToReplaySpeed", 1.5f, "1.5x")]
		public void ConverterGivesItsResult(string converter, object input, object expected)
		{
			// A float pair becomes a Range. { 3f, 4f } becomes Range(3, 4), which RangeToString
			// shows as "3/4"; { 1f, 4f } gives 0.25 through RangeToFloat.
			if (input is float[] range)
			{
				input = new Range(range[0], range[1]);
			}
			else if (input is string text && text.Contains('|'))
			{
				// A string containing '|' becomes an asset descriptor built from its two halves,
				// so "binding|a.png" gives "binding" and "a.png". The cases with one half empty
				// are the ones expected to count as invalid or to give no video.
				string[] parts = text.Split('|');
				input = new StreamableAssetDescriptor(parts[0], parts[1]);
			}
			// Looks the converter up by name alone. A converter with no parameters, such as None,
			// is invoked with a null argument array.
			MethodInfo method = typeof(UIDataBinder).GetMethod(converter);
			object result = method.Invoke(mBinder, method.GetParameters().Length == 0 ? null : new[] { input });
			// Unity objects are compared by name, so ConvertToVideo on "clip.mp4" is expected to
			// give an object named "clip".
			Assert.Equal(expected, result is UnityEngine.Object asset ? asset.name : result);
		}

		[Fact]
		public void HelpersListBindablesModelsAndConverters()
		{
			UIDataBindingHelpers.GetDataBindablePropertyNames(typeof(PlayerModel), out Collection<string> fields);
			UIDataBindingHelpers.GetDataBindablePropertyNames(typeof(UIComponent), out Collection<string> properties);
			UIDataBindingHelpers.GetDataModelTypeNames(out Collection<string> models);
			UIDataBindingHelpers.GetDataConverterNames(out Collection<string> converters);

			// PlayerModel has the single bindable field Name, and UIComponent has the bindable
			// properties Disabled, Visible and Trigger, expected in that order.
			Assert.Equal(new[] { "Name" }, fields);
			Assert.Equal(new[] { "Disabled", "Visible", "Trigger" }, properties);
			// Model names come back sorted. Field types such as UIInt and classes not derived from
			// UIData are left out, and SetData is not listed among the converters.
			Assert.Equal(models.OrderBy(name => name), models);
			Assert.Contains(typeof(Model).FullName, models);
			Assert.DoesNotContain(typeof(UIInt).FullName, models);
			Assert.DoesNotContain(typeof(NotData).FullName, models);
			Assert.Contains("StringToInt", converters);
			Assert.DoesNotContain("SetData", converters);
		}

		[Fact]
		public void UIDataListsPropertiesHandlersMethodsAndEvaluatesPaths()
		{
			Collection<Name> names = new Collection<Name>();
			Collection<string> handlers = new Collection<string>();
			Collection<string> methods = new Collection<string>();
			UIData.GetPropertyNames(typeof(PlayerModel), ref names);
			UIData.GetEventHandlerNames(typeof(Model), ref handlers);
			UIData.GetMethodNames(typeof(Model), ref methods);

			// Property names begin with "." for the object itself, and an unknown name gives a
			// null type.
			Assert.Equal(new[] { ".", "Name" }, names.Select(name => name.ToString()));
			Assert.Equal(new[] { typeof(UIString), typeof(Model), null }, new[] { "Title", ".", "Nope" }.Select(name => UIData.GetPropertyType(typeof(Model), name)));
			Assert.Equal(new[] { "OnClicked" }, handlers);
			Assert.Equal("OnClicked", UIData.GetEventHandlerInfo(typeof(Model), "OnClicked").Name);
			Assert.Equal(new[] { "Describe" }, methods);
			Assert.Equal(typeof(string), UIData.GetMethodInfo(typeof(Model), "Describe").ReturnType);

			Model model = Model.Make();
			Collection<Name[]> path = new Collection<Name[]>();
			// This path steps into Player, back to its parent through kParentPath and on to Title,
			// so it lands on the model's own Title. With a second path of just kSelfPath added,
			// the type still evaluates to UIString.
			path.Add(new[] { new Name("Player"), UIData.kParentPath, new Name("Title") });
			Assert.Equal(typeof(UIString), model.EvaluateType(path));
			Assert.Same(model.Title, model.EvaluatePath(path));
			path.Add(new[] { UIData.kSelfPath });
			Assert.Equal(typeof(UIString), model.EvaluateType(path));
		}
	}
}
