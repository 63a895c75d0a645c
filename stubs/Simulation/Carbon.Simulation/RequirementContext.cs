// Stand-in for the game simulation's Carbon.Simulation.RequirementContext<T> (the game simulation is not part of this library); written from this project's callers.
using Carbon.Core.Entities;

namespace Carbon.Simulation
{
	/// <summary>What a requirement is checked against: the entity concerned and the commander asking.</summary>
	public struct RequirementContext<T>
	{
		public RequirementContext(Entity<T> entity, Entity<T> commander)
		{
			Entity = entity;
			Commander = commander;
		}

		public Entity<T> Entity { get; }

		public Entity<T> Commander { get; }
	}
}
