// Stand-in for the game simulation's Carbon.Simulation.Data.AbilityButtonLayoutGroup (the game simulation is not part of this library); written from this project's callers.
namespace Carbon.Simulation.Data
{
	/// <summary>The layouts (indexed by layout index) used while an entity is in <see cref="LifetimeStage"/>.</summary>
	public class AbilityButtonLayoutGroup
	{
		public AbilityButtonLayoutGroup()
		{
		}

		public AbilityButtonLayoutGroup(EntityLifetimeStage lifetimeStage, params AbilityButtonLayoutAttributes[] layouts)
		{
			LifetimeStage = lifetimeStage;
			Layouts = layouts ?? new AbilityButtonLayoutAttributes[0];
		}

		public EntityLifetimeStage LifetimeStage { get; set; }

		public AbilityButtonLayoutAttributes[] Layouts { get; set; } = new AbilityButtonLayoutAttributes[0];
	}
}
