// Stand-in for the game simulation's Carbon.Simulation.Data.AbilityButtonCategoryAttributes (the game simulation is not part of this library); written from this project's callers.
namespace Carbon.Simulation.Data
{
	/// <summary>A named category of buttons (the UI treats CategoryID "Observer" specially).</summary>
	public class AbilityButtonCategoryAttributes
	{
		public AbilityButtonCategoryAttributes()
		{
		}

		public AbilityButtonCategoryAttributes(string categoryID, params AbilityButtonCategoryEntryAttributes[] buttons)
		{
			CategoryID = categoryID;
			Buttons = buttons ?? new AbilityButtonCategoryEntryAttributes[0];
		}

		public string CategoryID { get; set; }

		public AbilityButtonCategoryEntryAttributes[] Buttons { get; set; } = new AbilityButtonCategoryEntryAttributes[0];
	}
}
