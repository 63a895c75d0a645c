// Stand-in for the game simulation's Carbon.Presentation.AbilityViewCollectionProcessor (the game simulation is not part of this library); written from this project's callers.
using Carbon.Core.Entities;
using Carbon.Simulation.Data;

namespace Carbon.Presentation
{
	public static class AbilityViewCollectionProcessor
	{
		/// <summary>Finds the entity's ability view whose Attributes have the same ID as <paramref name="attributes"/>.</summary>
		public static bool TryGetAbilityViewMatchingAttributes(Entity<Pres> entity, AbilityAttributes attributes, out AbilityView view)
		{
			if (attributes != null && entity.AbilityViews != null)
			{
				foreach (AbilityView candidate in entity.AbilityViews)
				{
					if (candidate != null && candidate.Attributes != null && candidate.Attributes.ID == attributes.ID)
					{
						view = candidate;
						return true;
					}
				}
			}

			view = null;
			return false;
		}
	}
}
