// Stand-in for the game simulation's Carbon.Simulation.RequirementValidator<T> (the game simulation is not part of this library); written from this project's callers.
using System.Collections.Generic;
using Carbon.Core.Entities;

namespace Carbon.Simulation
{
	/// <summary>Holds the context objects gathered for the next requirement check (see RequirementHelper&lt;T&gt;).</summary>
	public class RequirementValidator<T>
	{
		private readonly List<Entity<T>> mContextObjects = new List<Entity<T>>();

		/// <summary>The scratch list callers add context objects to before a check; the same list every time.</summary>
		public List<Entity<T>> GetContextObjectScratchpad()
		{
			return mContextObjects;
		}
	}
}
