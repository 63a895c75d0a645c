// Part of the stand-in for Unity's UI layout system (the Unity host is not available here): finds the layout components of one GameObject.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	internal static class LayoutComponents
	{
		/// <summary>
		/// The components of type T on <paramref name="gameObject"/> itself (not its children), in component order.
		/// With <paramref name="enabledOnly"/>, Behaviours that are disabled are left out.
		/// </summary>
		public static List<T> OnObject<T>(GameObject gameObject, bool enabledOnly = true)
		{
			List<T> result = new List<T>();
			if (gameObject == null)
			{
				return result;
			}
			gameObject.GetComponents(result);
			if (enabledOnly)
			{
				result.RemoveAll(item =>
				{
					Behaviour behaviour = item as Behaviour;
					return behaviour != null && !behaviour.enabled;
				});
			}
			return result;
		}
	}
}
