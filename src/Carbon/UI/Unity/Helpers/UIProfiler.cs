/*
 * Empty profiling hooks; because of the Conditional attribute, calls are omitted unless the caller
 * defines FEATURE_PROFILE_UI.
 */
using System.Diagnostics;

namespace Carbon.UI.Unity
{
	public static class UIProfiler
	{
		[Conditional("FEATURE_PROFILE_UI")]
		public static void BeginSample(string name)
		{
		}
		
		[Conditional("FEATURE_PROFILE_UI")]
		public static void EndSample()
		{
		}
	}
	}
