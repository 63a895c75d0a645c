/*
 * Registers this panel with UIService under its own type after base setup, and unregisters it
 * before base teardown.
 */
using Carbon.Core;
using Carbon.Core.Unity;
using Carbon.Media;
using Carbon.Simulation;
using UnityEngine;
using UnityEngine.UI;

namespace Carbon.UI.Unity
{
	public class UIFEPanel : UIPanel
	{
		protected override void Initialize()
		{
			base.Initialize();

			UIService.Instance.Register<UIFEPanel>(this);
		}

		protected override void Deinitialize()
		{
			UIService.Instance.Unregister<UIFEPanel>(this);

			base.Deinitialize();
		}
	}
}
