// Stand-in for the game simulation's Carbon.Simulation.Data.AbilityLayoutCollectionAttributes (the game simulation is not part of this library); written from this project's callers.
namespace Carbon.Simulation.Data
{
	/// <summary>
	/// An entity's ability-bar layouts: one group per lifetime stage. An entity carries it as an element
	/// (Entity&lt;T&gt;.GetBuffedElement&lt;AbilityLayoutCollectionAttributes&gt;()).
	/// </summary>
	public class AbilityLayoutCollectionAttributes
	{
		public AbilityLayoutCollectionAttributes()
		{
		}

		public AbilityLayoutCollectionAttributes(params AbilityButtonLayoutGroup[] buttonLayoutCollection)
		{
			ButtonLayoutCollection = buttonLayoutCollection ?? new AbilityButtonLayoutGroup[0];
		}

		public AbilityButtonLayoutGroup[] ButtonLayoutCollection { get; set; } = new AbilityButtonLayoutGroup[0];

		/// <summary>The Layouts of the first group for <paramref name="stage"/>; false when there is no such group.</summary>
		public bool TryGetAbilityButtonLayoutArrayForLifetimeStage(EntityLifetimeStage stage, out AbilityButtonLayoutAttributes[] layouts)
		{
			if (ButtonLayoutCollection != null)
			{
				foreach (AbilityButtonLayoutGroup group in ButtonLayoutCollection)
				{
					if (group != null && group.LifetimeStage == stage)
					{
						layouts = group.Layouts;
						return true;
					}
				}
			}

			layouts = null;
			return false;
		}
	}
}
