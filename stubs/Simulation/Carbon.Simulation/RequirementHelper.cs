// Stand-in for the game simulation's Carbon.Simulation.RequirementHelper<T> (the game simulation is not part of this library); written from this project's callers.
using Carbon.Simulation.Data;

namespace Carbon.Simulation
{
	public static class RequirementHelper<T>
	{
		/// <summary>
		/// Evaluates <paramref name="requirement"/>'s Condition on the context's entity and commander ids.
		/// When <paramref name="clearContextObjects"/> is true the validator's context-object scratchpad is
		/// emptied afterwards (the objects gathered for this check are used up).
		/// </summary>
		public static bool CheckRequirements(RequirementValidator<T> validator, RequirementContext<T> context, RequirementAttributes requirement, bool clearContextObjects)
		{
			bool met = requirement.Condition(context.Entity.Id, context.Commander.Id);
			if (clearContextObjects)
			{
				validator.GetContextObjectScratchpad().Clear();
			}
			return met;
		}
	}
}
