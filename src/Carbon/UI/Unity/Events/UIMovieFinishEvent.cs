/*
 * Creates a movie-finished event for the given owner through Reserve.
 */
namespace Carbon.UI.Unity
{
	public class UIMovieFinishEvent : UIEvent<UIMovieFinishEvent>
	{
		public static UIMovieFinishEvent Get(UIComponent owner)
		{
			var e = Reserve();
			e.mType = EventType.MovieFinish;
			e.Owner = owner;
			return e;
		}
	}
	}
