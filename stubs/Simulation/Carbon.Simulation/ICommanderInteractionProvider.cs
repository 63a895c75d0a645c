// Stand-in for the game simulation's Carbon.Simulation.ICommanderInteractionProvider<T> (the game simulation is not part of this library); written from this project's callers.
using Carbon.Core.Entities;

namespace Carbon.Simulation
{
	/// <summary>Tells whether the local commander may control an entity (implemented by the caller).</summary>
	public interface ICommanderInteractionProvider<T>
	{
		bool CommanderCanControl(Entity<T> entity);
	}
}
