using UnityEngine;

namespace Carbon.Core.Unity
{
	public static class GameObjectExtensions
	{
		/// <summary>
		/// Calls SetActive only when the active state actually changes, so an unchanged state costs no
		/// activation/deactivation work.
		/// </summary>
		public static void SetActiveExt(this GameObject gameObject, bool active)
		{
			if (gameObject.activeSelf != active)
			{
				gameObject.SetActive(active);
			}
		}
	}
}
