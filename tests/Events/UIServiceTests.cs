/*
 * Tests UIService features. These are component registrars and reference-counted asset loading
 * with unloading of unused textures. They also cover bundle load handles that complete even on
 * failure, null results when an asset cannot be loaded, and the subtitle event.
 */
using System.Collections.Generic;
using Carbon.Core;
using Carbon.Core.Unity;
using Carbon.UI.Unity;
using UnityEngine;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class UIServiceTests : UITestHost
	{
		private class Thing
		{
			public string Name;
		}

		private class Registrar : IComponentRegistrar<Thing>
		{
			public readonly List<string> Log = new List<string>();
			public void Register(Thing thing) => Log.Add("+" + thing.Name);
			public void Unregister(Thing thing) => Log.Add("-" + thing.Name);
		}

		private static readonly StreamableAssetDescriptor kBlank = new StreamableAssetDescriptor("textures", "blank.png");

		[Fact]
		public void RegistrarIsToldOfEarlierAndLaterComponentsAndRemovalsOnce()
		{
			var registrar = new Registrar();
			Thing a = new Thing { Name = "a" }, b = new Thing { Name = "b" };
			UIService.Instance.Register(a);

			// Expected log: +a is replayed when the registrar is added, and +b appears once
			// despite two registers. -a appears once despite two unregisters, and -b appears once
			// across the removal and the later unregister of b. Repeated adds and removals of the
			// registrar add nothing.
			UIService.Instance.AddRegistrar(registrar);
			UIService.Instance.AddRegistrar(registrar);
			UIService.Instance.Register(b);
			UIService.Instance.Register(b);
			UIService.Instance.Unregister(a);
			UIService.Instance.Unregister(a);
			UIService.Instance.RemoveRegistrar(registrar);
			UIService.Instance.RemoveRegistrar(registrar);
			UIService.Instance.Unregister(b);

			Assert.Equal(new[] { "+a", "+b", "-a", "-b" }, registrar.Log);
		}

		[Fact]
		public void LoadAssetCountsReferencesAndUnusedTexturesAreUnloaded()
		{
			// Two loads return the same texture and hold two references; the blank texture is 2 by
			// 1.
			Texture texture = UIService.Instance.LoadAsset<Texture>(kBlank);
			Assert.Same(texture, UIService.Instance.LoadAsset<Texture>(kBlank));
			Assert.Equal((2, 1), (texture.width, texture.height));

			// After one unload a reference remains, so the unused sweep keeps the texture. After
			// the second unload the sweep on the next frame destroys it, which Unity's overloaded
			// == reports as null.
			UIService.Instance.UnloadAsset<Texture>(kBlank);
			UIService.Instance.UnloadUnusedAssets();
			Host.RunFrame();
			Assert.True(texture != null);
			UIService.Instance.UnloadAsset<Texture>(kBlank);
			UIService.Instance.UnloadUnusedAssets();
			Host.RunFrame();

			Assert.True(texture == null);
		}

		[Fact]
		public void FailedBundleLoadStillCompletesItsHandle()
		{
			var seen = new List<AssetBundle>();
			// Loading a missing bundle completes with a null bundle. A callback added after
			// completion is still called, also with null.
			BundleLoadHandle handle = UIService.Instance.AssetBundleManager.LoadBundleAsync("missing", BundleLifetime.UntilSceneUnload);
			handle.OnDone(seen.Add);
			Host.RunFrame();
			handle.OnDone(seen.Add);
			Assert.Equal(new AssetBundle[] { null, null }, seen);
		}

		/// <summary>
		/// Either no bundle manager or an empty bundle name gives null instead of an asset.
		/// </summary>
		[Theory]
		[InlineData(false, "textures")]
		[InlineData(true, "")]
		public void LoadAssetIsNullWithoutManagerOrWithInvalidDescriptor(bool manager, string bundle)
		{
			if (!manager)
			{
				UIService.Instance.AssetBundleManager = null;
			}

			Assert.Null(UIService.Instance.LoadAsset<Texture>(new StreamableAssetDescriptor(bundle, "blank.png")));
		}

		[Fact]
		public void PostSubtitleEventRaisesOnUITriggerSubtitle()
		{
			var seen = new List<(string, bool)>();
			UITriggerSubtitle handler = (id, show) => seen.Add((id, show));
			UIService.Instance.OnUITriggerSubtitle += handler;

			// The handler receives the ID and flag exactly as posted, once.
			UIService.Instance.PostSubtitleEvent("loc_1", true);
			UIService.Instance.OnUITriggerSubtitle -= handler;

			Assert.Equal(new[] { ("loc_1", true) }, seen);
		}
	}
}
