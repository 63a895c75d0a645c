// Stand-in for the game simulation's Carbon.Simulation.Data.RequirementAttributes (the game simulation is not part of this library); written from this project's callers.
using System;

namespace Carbon.Simulation.Data
{
	/// <summary>
	/// A requirement: <see cref="Condition"/> receives the checked entity's id and the commander's id and
	/// says whether the requirement is met (see RequirementHelper&lt;T&gt;.CheckRequirements).
	/// </summary>
	public class RequirementAttributes
	{
		public RequirementAttributes()
		{
		}

		public RequirementAttributes(Func<int, int, bool> condition)
		{
			Condition = condition;
		}

		/// <summary>(entityId, commanderId) -> met.</summary>
		public Func<int, int, bool> Condition { get; set; }
	}
}
