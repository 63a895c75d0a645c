// Stand-in for the game simulation's Carbon.Simulation.EntityLifetimeStage (the game simulation is not part of this library); written from this project's callers.
namespace Carbon.Simulation
{
	/// <summary>Where an entity is in its life; ability layouts are chosen per stage.</summary>
	public enum EntityLifetimeStage
	{
		None,
		Spawning,
		Alive,
		Dying,
		Dead,
	}
}
