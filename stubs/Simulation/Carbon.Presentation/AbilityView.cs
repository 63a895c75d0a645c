// Stand-in for the game simulation's Carbon.Presentation.AbilityView (the game simulation is not part of this library); written from this project's callers.
using Carbon.Simulation.Data;

namespace Carbon.Presentation
{
	/// <summary>What the presentation knows of one of an entity's abilities.</summary>
	public class AbilityView
	{
		public AbilityView()
		{
		}

		public AbilityView(AbilityAttributes attributes, bool isHidden = false)
		{
			Attributes = attributes;
			IsHidden = isHidden;
		}

		public AbilityAttributes Attributes { get; set; }

		public bool IsHidden { get; set; }
	}
}
