// Stand-in for the game simulation's Carbon.Simulation.Data.AbilityAttributes (the game simulation is not part of this library); written from this project's callers.
namespace Carbon.Simulation.Data
{
	/// <summary>Data describing an ability; abilities are told apart by <see cref="ID"/>.</summary>
	public class AbilityAttributes
	{
		public AbilityAttributes()
		{
		}

		public AbilityAttributes(int id)
		{
			ID = id;
		}

		public int ID { get; set; }
	}
}
