/*
 * Checks UI3DModel. It loads a prefab from an asset bundle through the bound AssetBundleManager
 * and instantiates it as the model's child, on the model's layer. Model builds the object
 * inactive, marks its layer, binds the manager and then activates it. Loading is asynchronous
 * unless the bundle is already loaded, so the tests either run a frame or preload with
 * LoadAssetBlocking. The class also acts as a registrar, tracking which models the service
 * registers.
 */
using System.Collections.Generic;
using Carbon.Core;
using Carbon.Core.Services;
using Carbon.Core.Unity;
using UnityEngine;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class UI3DModelTests : UITestHost, IComponentRegistrar<UI3DModel>
	{
		private static readonly StreamableAssetDescriptor kCrate = new StreamableAssetDescriptor("media", "Crate.prefab");
		/// <summary>
		/// Read on each use, from the manager the host installs on UIService.
		/// </summary>
		private AssetBundleManager mBundles => UIService.Instance.AssetBundleManager;
		private readonly List<UI3DModel> mRegistered = new List<UI3DModel>();

		private UI3DModel Model(bool active = true)
		{
			UI3DModel model = Create<UI3DModel>("Model", null, false);
			// Layer 5 is the value the loaded objects must take on.
			model.gameObject.layer = 5;
			((IUse<AssetBundleManager>)model).Bind(mBundles);
			model.gameObject.SetActive(active);
			return model;
		}

		[Fact]
		public void LoadsBundleThenInstantiatesModelOnItsLayer()
		{
			UI3DModel model = Model();
			model.ModelAsset = kCrate;
			Assert.Equal(0, model.transform.childCount);

			// The bundle is not loaded yet, so nothing is made until a frame completes the load.
			Host.RunFrame();
			Transform loaded = model.transform.GetChild(0);
			Assert.Equal("Crate(Clone)", loaded.name);
			Assert.Equal(5, loaded.gameObject.layer);
		}

		[Fact]
		public void LoadedBundleInstantiatesAtOnceWithChildrenOnLayer()
		{
			// Preloading makes the bundle available, and the added Lid child shows that nested
			// objects get the layer too.
			GameObject prefab = mBundles.LoadAssetBlocking<GameObject>(kCrate);
			new GameObject("Lid").transform.SetParent(prefab.transform);
			UI3DModel model = Model();
			model.ModelAsset = kCrate;

			// No frame runs here: with the bundle loaded, setting the asset instantiates the model
			// at once.
			Assert.Equal(5, model.transform.GetChild(0).GetChild(0).gameObject.layer);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void NewAssetOrTearDownRemovesPreviousModel(bool tearDown)
		{
			mBundles.LoadAssetBlocking<GameObject>(kCrate);
			UI3DModel model = Model();
			model.ModelAsset = kCrate;
			GameObject first = model.transform.GetChild(0).gameObject;
			if (tearDown)
			{
				((ISetUp)model).TearDown();
			}
			else
			{
				model.ModelAsset = new StreamableAssetDescriptor("media", "Barrel.prefab");
			}
			Host.RunFrame();

			// A destroyed Unity object compares equal to null.
			Assert.True(first == null);
			// Tear-down leaves nothing, while a new asset leaves only its own model after the
			// frame.
			Assert.Equal(tearDown ? 0 : 1, model.transform.childCount);
		}

		[Fact]
		public void LoadDoneAfterAssetChangeOrUnbindInstantiatesOnlyTheLatestAsset()
		{
			UI3DModel model = Model();
			model.ModelAsset = kCrate;
			model.ModelAsset = new StreamableAssetDescriptor("media", "Barrel.prefab");
			model.ModelAsset = kCrate;
			((IUse<AssetBundleManager>)model).Unbind(mBundles);
			// Only the last descriptor set is instantiated, once, even after unbinding.
			Host.RunFrame();

			Assert.Equal(1, model.transform.childCount);
			Assert.Equal("Crate(Clone)", model.transform.GetChild(0).name);
		}

		[Fact]
		public void SetUpLoadsModel()
		{
			UI3DModel model = Create<UI3DModel>("Model", null, false);
			// The asset is set through the serialized field, so it is SetUp that starts the load.
			Host.SetField(model, "m_ModelAsset", kCrate);
			((IUse<AssetBundleManager>)model).Bind(mBundles);
			model.gameObject.SetActive(true);
			((ISetUp)model).SetUp();
			Host.RunFrame();

			Assert.Equal(1, model.transform.childCount);
		}

		[Fact]
		public void InactiveObjectLoadsNothing()
		{
			UI3DModel model = Model(false);
			model.ModelAsset = kCrate;
			((ISetUp)model).SetUp();
			Host.RunFrame();

			Assert.Equal(0, model.transform.childCount);
			// An inactive model does not even start loading the bundle.
			Assert.False(mBundles.IsBundleLoaded("media"));
		}

		[Fact]
		public void MissingBundleLoadsNothing()
		{
			UI3DModel model = Model();
			model.ModelAsset = new StreamableAssetDescriptor("missing", "Crate.prefab");
			Host.RunFrame();

			Assert.Equal(0, model.transform.childCount);
			// A missing bundle leaves no model and logs no exception.
			Assert.DoesNotContain(mLog, line => line.StartsWith("Exception"));
		}

		[Fact]
		public void RegisteredWhileEnabled()
		{
			UIService.Instance.AddRegistrar<UI3DModel>(this);
			try
			{
				UI3DModel model = Model();
				// Enabling registers the model, and disabling unregisters it.
				Assert.Equal(new[] { model }, mRegistered);
				model.enabled = false;
				Assert.Empty(mRegistered);
			}
			finally
			{
				// Removing the registrar in finally keeps it off the shared service even if an
				// assertion fails.
				UIService.Instance.RemoveRegistrar<UI3DModel>(this);
			}
		}

		void IComponentRegistrar<UI3DModel>.Register(UI3DModel component) => mRegistered.Add(component);

		void IComponentRegistrar<UI3DModel>.Unregister(UI3DModel component) => mRegistered.Remove(component);
	}
}
