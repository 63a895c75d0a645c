// Stand-in for the game simulation's Carbon.Simulation.Data.ButtonOperationType (the game simulation is not part of this library); written from this project's callers.
namespace Carbon.Simulation.Data
{
	public enum ButtonOperationType
	{
		/// <summary>The button shows one of the entity's own abilities (only when the entity has a visible view of it).</summary>
		Additional,
		/// <summary>The button calls an ability whether or not the entity has a view of it.</summary>
		Call,
	}
}
