// Stand-in for Unity's UnityEngine.DrivenRectTransformTracker (the Unity host is not available here); written from this project's callers.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Records which RectTransform properties a layout controller drives (Unity uses this to lock them in the
	/// Inspector). The stand-in keeps the records so they can be inspected; <see cref="Clear"/> drops them.
	/// </summary>
	public struct DrivenRectTransformTracker
	{
		private List<Entry> m_Entries;

		public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties)
		{
			if (m_Entries == null)
			{
				m_Entries = new List<Entry>();
			}
			m_Entries.Add(new Entry(driver, rectTransform, drivenProperties));
		}

		public void Clear()
		{
			if (m_Entries != null)
			{
				m_Entries.Clear();
			}
		}

		/// <summary>Stand-in only: the properties of <paramref name="rectTransform"/> recorded as driven since the last Clear.</summary>
		public DrivenTransformProperties GetDrivenProperties(RectTransform rectTransform)
		{
			DrivenTransformProperties result = DrivenTransformProperties.None;
			if (m_Entries != null)
			{
				for (int i = 0; i < m_Entries.Count; i++)
				{
					if (ReferenceEquals(m_Entries[i].RectTransform, rectTransform))
					{
						result |= m_Entries[i].Properties;
					}
				}
			}
			return result;
		}

		private struct Entry
		{
			public readonly Object Driver;
			public readonly RectTransform RectTransform;
			public readonly DrivenTransformProperties Properties;

			public Entry(Object driver, RectTransform rectTransform, DrivenTransformProperties properties)
			{
				Driver = driver;
				RectTransform = rectTransform;
				Properties = properties;
			}
		}
	}
}
