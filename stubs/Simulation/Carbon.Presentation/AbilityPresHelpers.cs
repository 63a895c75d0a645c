// Stand-in for the game simulation's Carbon.Presentation.AbilityPresHelpers (the game simulation is not part of this library); written from this project's callers.
using System.Collections.Generic;
using Carbon.Core.Entities;

namespace Carbon.Presentation
{
	public static class AbilityPresHelpers
	{
		/// <summary>The entity's ability views (null for Entity&lt;Pres&gt;.None).</summary>
		public static List<AbilityView> GetEntityAbilities(Entity<Pres> entity)
		{
			return entity.AbilityViews;
		}
	}
}
