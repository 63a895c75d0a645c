using System;
using System.Collections.Generic;
using System.IO;
using Carbon.Core.Services;
using Carbon.Core.Unity;
using Carbon.Localization.Core;
using Carbon.Presentation.Unity;
using Carbon.UI.Unity;
using UnityEngine;

namespace Carbon.UI.Unity.Tests
{
	// Does the host's part for a test, as the game's bootstrap would: a fresh scene, the UIService's asset bundle manager and
	// localisation, a UIDataBinder bound to a CameraService so that each frame drives its update.
	public abstract class UITestHost : IDisposable
	{
		/// <summary>
		/// Test data is read from a Data folder beside the test binaries.
		/// </summary>
		public static readonly string kDataPath = Path.Combine(AppContext.BaseDirectory, "Data");

		protected readonly UIDataBinder mBinder;
		protected readonly CameraService mCamera;
		protected readonly List<string> mLog = new List<string>();

		protected UITestHost()
		{
			// UIService.Instance and UIDataBinder.Instance are shared statics. Each test resets
			// them so no state carries over from an earlier test.
			Host.Reset();
			// timeScale is global, and a test may change it.
			Time.timeScale = 1f;
			Application.streamingAssetsPath = Path.Combine(kDataPath, "StreamingAssets");
			Application.dataPath = Path.Combine(kDataPath, "Assets");
			// Log messages go to mLog. The handler is removed in Dispose; otherwise this instance,
			// held by the static event, would collect messages from later tests.
			Debug.MessageLogged += OnMessageLogged;

			UIService.Instance.AssetBundleManager = new AssetBundleManager();
			UIService.Instance.LocalizationService = new LocalizationService(new Dictionary<string, string>());

			mBinder = new UIDataBinder();
			UIDataBinder.Instance = mBinder;
			mCamera = new GameObject("Camera", typeof(Camera), typeof(CameraService)).GetComponent<CameraService>();
			((IUse<CameraService>)mBinder).Bind(mCamera);
			((IUse<AssetBundleManager>)mBinder).Bind(UIService.Instance.AssetBundleManager);
		}

		/// <summary>
		/// Undoes the constructor's bindings and global state, then resets the host.
		/// </summary>
		public virtual void Dispose()
		{
			((IUse<CameraService>)mBinder).Unbind(mCamera);
			Debug.MessageLogged -= OnMessageLogged;
			UIDataBinder.Instance = null;
			Host.Reset();
		}

		private void OnMessageLogged(string level, string message)
		{
			mLog.Add(level + ": " + message);
		}

		// A UI GameObject (with a RectTransform) holding a component of type T, under the given parent. Components that a prefab
		// configures before waking are set up with an inactive GameObject: pass active false and activate it when done.
		protected static T Create<T>(string name, Component parent = null, bool active = true) where T : Component
		{
			// The RectTransform is given at creation so UI components find one when they wake.
			GameObject gameObject = new GameObject(name, typeof(RectTransform));
			// Set before AddComponent: on an inactive GameObject, the component's Awake waits
			// until activation.
			gameObject.SetActive(active);
			if (parent != null)
			{
				// worldPositionStays false keeps the local position and size as set, not adjusted
				// to the parent.
				gameObject.transform.SetParent(parent.transform, false);
			}
			return gameObject.AddComponent<T>();
		}

		// Sets serialized fields as a prefab holds them, by name, before the component wakes.
		protected static void SetFields(Component component, params (string field, object value)[] fields)
		{
			foreach (var (field, value) in fields)
			{
				Host.SetField(component, field, value);
			}
		}

		// Fills a component's serialized binding data as a prefab holds it: one binding group (data path groupPath) of bindings.
		protected static UIComponentDataBinding Bind(UIComponent component, UIDataBindingData.ContextType context, string dataPath, string groupPath, params UIComponentBindingDef[] bindings)
		{
			UIComponentDataBinding data = new UIComponentDataBinding();
			// Each binding gets its own ID; "N" formats the GUID as 32 hex digits without dashes.
			data.BindingID = Guid.NewGuid().ToString("N");
			data.Context = context;
			data.DataPath = dataPath;
			UIComponentBindingGroupDef group = new UIComponentBindingGroupDef();
			group.DataPath = groupPath;
			group.DataBindings.AddRange(bindings);
			data.DataBindingGroups.Add(group);
			component.SerializedBindingData = data;
			return data;
		}

		/// <summary>
		/// A property binding from a model property to a view property, with an optional converter
		/// name.
		/// </summary>
		protected static UIComponentBindingDef Property(string model, string view, string converter = null)
		{
			UIComponentBindingDef def = new UIComponentBindingDef();
			def.Type = UIDataBinding.BindingType.Property;
			def.ModelPropertyName = model;
			def.ViewPropertyName = view;
			def.DataConverterName = converter;
			return def;
		}

		protected static UIComponentBindingDef Event(string handler, UIEvent.EventType eventType, string view = "Text")
		{
			UIComponentBindingDef def = new UIComponentBindingDef();
			def.Type = UIDataBinding.BindingType.Event;
			def.ModelPropertyName = handler;
			def.ViewPropertyName = view;
			def.ActionEventType = eventType;
			return def;
		}
	}
}
