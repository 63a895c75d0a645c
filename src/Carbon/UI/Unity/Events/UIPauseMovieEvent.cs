/*
 * Creates a pause-movie event for the given owner through Reserve.
 */
namespace Carbon.UI.Unity
{
	public class UIPauseMovieEvent : UIEvent<UIPauseMovieEvent>
	{
		public static UIPauseMovieEvent Get(UIComponent owner)
		{
			var e = Reserve();
			e.mType = EventType.PauseMovie;
			e.Owner = owner;
			return e;
		}
	}
	}
