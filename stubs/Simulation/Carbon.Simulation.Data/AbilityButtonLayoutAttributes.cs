// Stand-in for the game simulation's Carbon.Simulation.Data.AbilityButtonLayoutAttributes (the game simulation is not part of this library); written from this project's callers.
namespace Carbon.Simulation.Data
{
	/// <summary>One layout of the ability bar: its categories of buttons.</summary>
	public class AbilityButtonLayoutAttributes
	{
		public AbilityButtonLayoutAttributes()
		{
		}

		public AbilityButtonLayoutAttributes(params AbilityButtonCategoryAttributes[] categories)
		{
			Categories = categories ?? new AbilityButtonCategoryAttributes[0];
		}

		public AbilityButtonCategoryAttributes[] Categories { get; set; } = new AbilityButtonCategoryAttributes[0];
	}
}
