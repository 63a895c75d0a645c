// Stand-in for the game simulation's Carbon.Simulation.Data.AbilityButtonAttributes (the game simulation is not part of this library); written from this project's callers.
namespace Carbon.Simulation.Data
{
	/// <summary>A button of the ability bar: the ability it stands for, how it operates and an optional display requirement.</summary>
	public class AbilityButtonAttributes
	{
		public AbilityButtonAttributes()
		{
		}

		public AbilityButtonAttributes(AbilityAttributes ability, ButtonOperationType buttonType, RequirementAttributes displayRequirement = null)
		{
			Ability = new AttributeReference<AbilityAttributes>(ability);
			ButtonType = buttonType;
			DisplayRequirement = new AttributeReference<RequirementAttributes>(displayRequirement);
		}

		public AttributeReference<AbilityAttributes> Ability { get; set; } = new AttributeReference<AbilityAttributes>();

		/// <summary>Its Reference is null when the button is always displayed.</summary>
		public AttributeReference<RequirementAttributes> DisplayRequirement { get; set; } = new AttributeReference<RequirementAttributes>();

		public ButtonOperationType ButtonType { get; set; }
	}
}
