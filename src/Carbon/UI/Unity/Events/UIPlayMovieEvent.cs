/*
 * Creates a play-movie event for the given owner through Reserve.
 */
namespace Carbon.UI.Unity
{
	public class UIPlayMovieEvent : UIEvent<UIPlayMovieEvent>
	{
		public static UIPlayMovieEvent Get(UIComponent owner)
		{
			var e = Reserve();
			e.mType = EventType.PlayMovie;
			e.Owner = owner;
			return e;
		}
	}
	}
