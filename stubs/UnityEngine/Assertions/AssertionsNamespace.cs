// Stand-in for Unity's UnityEngine.Assertions namespace (the Unity host is not available here): the project's callers only import it.
namespace UnityEngine.Assertions
{
	// A namespace exists in a compiled assembly only through a type declared in it; nothing in it is used.
	internal static class AssertionsNamespace
	{
	}
}
