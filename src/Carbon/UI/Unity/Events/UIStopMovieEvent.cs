/*
 * Creates a stop-movie event for the given owner through Reserve.
 */
namespace Carbon.UI.Unity
{
	public class UIStopMovieEvent : UIEvent<UIStopMovieEvent>
	{
		public static UIStopMovieEvent Get(UIComponent owner)
		{
			var e = Reserve();
			e.mType = EventType.StopMovie;
			e.Owner = owner;
			return e;
		}
	}
	}
