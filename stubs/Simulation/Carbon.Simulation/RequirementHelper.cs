// Stand-in for the game simulation's Carbon.Simulation.RequirementHelper<T> (the game simulation is not part of this library); written from this project's callers.
using System;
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
			if (requirement == null)
			{
				throw new ArgumentNullException(nameof(requirement));
			}
			if (requirement.Condition == null)
			{
				throw new InvalidOperationException("RequirementAttributes.Condition is not set.");
			}

			try
			{
				return requirement.Condition(context.Entity.Id, context.Commander.Id);
			}
			finally
			{
				if (clearContextObjects && validator != null)
				{
					validator.GetContextObjectScratchpad().Clear();
				}
			}
		}
	}
}
