using System;
using UnityEngine;

namespace Carbon.UI.Unity
{
	[Serializable]
	public class UIComponentAdvancedInfo
	{
		/// <summary>
		/// Private with no accessor in this class, so it is set only through Unity serialization.
		/// </summary>
		[SerializeField]
		private bool m_ShowAdvancedInfo = false;
	}
}
