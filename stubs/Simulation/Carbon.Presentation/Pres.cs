// Stand-in for the game simulation's Carbon.Presentation.Pres (the game simulation is not part of this library); written from this project's callers.
namespace Carbon.Presentation
{
	/// <summary>Marker for the presentation side of the simulation: the type argument of Entity&lt;Pres&gt; and friends.</summary>
	public sealed class Pres
	{
		private Pres()
		{
		}
	}
}
