// Stand-in for the game simulation's Carbon.Simulation.Data.AbilityButtonCategoryEntryAttributes (the game simulation is not part of this library); written from this project's callers.
namespace Carbon.Simulation.Data
{
	/// <summary>One slot of a category: refers to the button shown there.</summary>
	public class AbilityButtonCategoryEntryAttributes
	{
		public AbilityButtonCategoryEntryAttributes()
		{
		}

		public AbilityButtonCategoryEntryAttributes(AbilityButtonAttributes button)
		{
			Button = new AttributeReference<AbilityButtonAttributes>(button);
		}

		public AttributeReference<AbilityButtonAttributes> Button { get; set; } = new AttributeReference<AbilityButtonAttributes>();
	}
}
