/*
 * Event carrying the loaded scene for its owner; on release the scene field is replaced with a
 * default-constructed Scene value.
 */
using UnityEngine.SceneManagement;

namespace Carbon.UI.Unity
{
	public class UISceneLoadEvent : UIEvent<UISceneLoadEvent>
	{
		public Scene LoadedScene;

		public static UISceneLoadEvent Get(UIComponent owner, Scene loadedScene)
		{
			var e = Reserve();
			e.mType = EventType.SceneLoad;
			e.Owner = owner;
			e.LoadedScene = loadedScene;
			return e;
		}

		protected override void OnEventReleased()
		{
			base.OnEventReleased();
			LoadedScene = new Scene();
		}
	}
	}
