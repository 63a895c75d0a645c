// Stand-in for the game simulation's Carbon.Simulation.Data.AttributeReference<T> (the game simulation is not part of this library); written from this project's callers.
namespace Carbon.Simulation.Data
{
	/// <summary>A reference from one attributes object to another; <see cref="Reference"/> may be null (nothing referenced).</summary>
	public class AttributeReference<T> where T : class
	{
		public AttributeReference()
		{
		}

		public AttributeReference(T reference)
		{
			Reference = reference;
		}

		public T Reference { get; set; }
	}
}
