/*
 * Wires the shared UI services, builds a shop panel whose label, button and list each carry
 * serialized binding data against a ShopModel, then runs frames, simulates a left click and checks
 * that the view followed the model. Services and the binder are set before any component exists,
 * and the model becomes the binder's data root only after the panel is active. The process exit
 * code reports the result of the check.
 */
using System;
using System.Collections.Generic;
using Carbon.Core.Services;
using Carbon.Core.Unity;
using Carbon.Localization.Core;
using Carbon.Presentation.Unity;
using Carbon.UI.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Carbon.UI.Example
{
	// Does the host's part that Unity and the game's bootstrap do: creates and binds the services, builds a small UI as a
	// prefab would, runs frames and delivers a click as the EventSystem would.
	public static class Program
	{
		public static int Main()
		{
			AssetBundleManager bundles = new AssetBundleManager();
			UIService.Instance.AssetBundleManager = bundles;
			UIService.Instance.LocalizationService = new LocalizationService(new Dictionary<string, string>
			{
				{ "SHOP_TITLE", "Welcome to the shop" },
				{ "SHOP_TITLE_SOLD", "Thank you for your purchase" },
			});

			UIDataBinder binder = new UIDataBinder();
			UIDataBinder.Instance = binder;
			GameObject cameraObject = new GameObject("Main Camera", typeof(Camera), typeof(CameraService));
			((IUse<CameraService>)binder).Bind(cameraObject.GetComponent<CameraService>());
			((IUse<AssetBundleManager>)binder).Bind(bundles);

			GameObject panelObject = new GameObject("Shop Panel", typeof(RectTransform), typeof(CanvasGroup));
			// The panel stays inactive while its children are built, so none of them wakes before
			// Bind has given it its binding data; activation waits for the later SetActive(true).
			panelObject.SetActive(false);
			UIFEPanel panel = panelObject.AddComponent<UIFEPanel>();

			UILabel label = Add<UILabel>("Title", panel);
			Bind(label, UIDataBindingData.ContextType.Inherited, Binding(UIDataBinding.BindingType.Property, "Title", "Text"));

			UIButton button = Add<UIButton>("Buy Button", panel);
			// An Event binding names the model's OnBuy handler; the event type set below makes a
			// left click trigger it.
			UIComponentBindingDef click = Binding(UIDataBinding.BindingType.Event, "OnBuy", "Text");
			click.ActionEventType = UIEvent.EventType.LeftClick;
			Bind(button, UIDataBindingData.ContextType.Inherited, click);

			// The list starts inactive and is switched on only after its template, item limit and
			// binding are set.
			UIList list = Add<UIList>("Items", panel, false);
			UIListItem template = Add<UIListItem>("Item", list);
			Bind(template, UIDataBindingData.ContextType.Explicit, Binding(UIDataBinding.BindingType.Property, ".", "Text"));
			Host.SetField(list, "m_ListItemMaster", template);
			Host.SetField(list, "m_MaxItems", 3);
			Bind(list, UIDataBindingData.ContextType.Inherited, Binding(UIDataBinding.BindingType.Property, "Items", "DataProvider"));
			list.gameObject.SetActive(true);

			panelObject.SetActive(true);
			ShopModel model = new ShopModel();
			model.Connect();
			binder.DataRoot = model;
			// Frames let the binder, whose per-frame update follows the camera's LateUpdate, push
			// the model into the view.
			Host.RunFrames(3);
			Print("Before the click", label, list);

			PointerEventData pointer = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
			button.OnPointerEnter(pointer);
			button.OnPointerDown(pointer);
			button.OnPointerUp(pointer);
			// One more frame carries the changes OnBuy made to the model into the label and the
			// list.
			Host.RunFrame();
			Print("After the click", label, list);

			// OnBuy removes "Sword", so with stock Sword, Shield, Potion the first item becomes
			// "Shield", and the title id SHOP_TITLE_SOLD localises to the text checked here.
			bool sold = label.Text == "Thank you for your purchase" && list.ListItems[0].Text == "Shield";
			Console.WriteLine(sold ? "OK" : "FAILED: the click did not reach the model");
			return sold ? 0 : 1;
		}

		// A child GameObject with a component and, but for the list, the TextMeshProUGUI child that shows its text.
		private static T Add<T>(string name, Component parent, bool active = true) where T : UIComponent
		{
			GameObject gameObject = new GameObject(name, typeof(RectTransform));
			gameObject.SetActive(active);
			gameObject.transform.SetParent(parent.transform, false);
			// A list shows its items rather than text of its own, so only the other components get
			// a text child.
			if (typeof(T) != typeof(UIList))
			{
				GameObject text = new GameObject(name + " Text", typeof(RectTransform), typeof(TextMeshProUGUI));
				text.transform.SetParent(gameObject.transform, false);
			}
			return gameObject.AddComponent<T>();
		}

		private static UIComponentBindingDef Binding(UIDataBinding.BindingType type, string model, string view)
		{
			UIComponentBindingDef binding = new UIComponentBindingDef();
			binding.Type = type;
			binding.ModelPropertyName = model;
			binding.ViewPropertyName = view;
			return binding;
		}

		private static void Bind(UIComponent component, UIDataBindingData.ContextType context, params UIComponentBindingDef[] bindings)
		{
			UIComponentBindingGroupDef group = new UIComponentBindingGroupDef();
			group.DataPath = string.Empty;
			group.DataBindings.AddRange(bindings);

			UIComponentDataBinding data = new UIComponentDataBinding();
			data.BindingID = component.name;
			data.Context = context;
			data.DataPath = string.Empty;
			data.DataBindingGroups.Add(group);
			component.SerializedBindingData = data;
		}

		private static void Print(string heading, UILabel label, UIList list)
		{
			Console.WriteLine(heading + ":");
			Console.WriteLine("  label: " + label.Text);
			foreach (UIListItem item in list.ListItems)
			{
				// Items the list has switched off are skipped, so only the shown entries print.
				if (item.gameObject.activeInHierarchy)
				{
					Console.WriteLine("  " + item.name + ": " + item.Text);
				}
			}
		}
	}
}
