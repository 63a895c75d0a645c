// Stand-in for the game simulation's Carbon.Simulation.EntityLifetimeHelper (the game simulation is not part of this library); written from this project's callers.
using Carbon.Core.Entities;

namespace Carbon.Simulation
{
	public static class EntityLifetimeHelper
	{
		/// <summary>The lifetime stage the entity carries (EntityLifetimeStage.None for Entity&lt;T&gt;.None).</summary>
		public static EntityLifetimeStage GetCurrentEntityLifetimeStage<T>(Entity<T> entity)
		{
			return entity.LifetimeStage;
		}
	}
}
