/*
 * Builds the pair of sample name strings "Register <type>" and "Update <type>" from a UIData
 * type's full name, once per type. The static constructor caches the pair in a readonly field, so
 * no string is built on later reads.
 */
using Carbon.Core;

namespace Carbon.UI.Unity
{
	public struct UIDataProfileSampleNames
	{
		public readonly string Register;
		public readonly string Update;

		public UIDataProfileSampleNames(string registerSampleName, string updateSampleName)
		{
			Register = registerSampleName;
			Update = updateSampleName;
		}
	}
	
	public static class UIDataProfileSampleNameProvider<TUIData> where TUIData : UIData
	{
		public static readonly UIDataProfileSampleNames SampleNames;

		static UIDataProfileSampleNameProvider()
		{
			var typeName = ReflectionTypeHelpers.GetType<TUIData>.kFullName;
			var register = $"Register {typeName}";
			var update = $"Update {typeName}";
			SampleNames = new UIDataProfileSampleNames(register, update);
		}
	}
}
