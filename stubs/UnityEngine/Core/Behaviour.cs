// Stand-in for Unity's UnityEngine.Behaviour (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		// Changing it sends OnEnable/OnDisable when the GameObject is active in the hierarchy.
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled != value)
				{
					m_Enabled = value;
					Engine.OnEnabledChanged(this);
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return EnableSent; }
		}

		internal override bool IsEnabledFlag
		{
			get { return m_Enabled; }
		}
	}
}
