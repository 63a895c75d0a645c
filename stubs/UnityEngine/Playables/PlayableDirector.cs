// Stand-in for Unity's UnityEngine.Playables.PlayableDirector (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.Playables
{
	// Plays a timeline; the stand-in has no timeline asset, so there is nothing to play or apply.
	public class PlayableDirector : Behaviour
	{
		[SerializeField]
		private bool m_PlayOnAwake = true;

		public bool playOnAwake
		{
			get { return m_PlayOnAwake; }
		}

		public double time { get; set; }

		public void Play()
		{
		}

		public void Evaluate()
		{
		}
	}
}
