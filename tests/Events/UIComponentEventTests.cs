/*
 * Tests UIComponent's event plumbing on a UIPanel. It covers registering and firing handlers,
 * pooled event objects, TriggerEvent, and the events raised by Disabled, Visible and Trigger. It
 * also covers pointer, drag and activation events, the parent rect lookup, initialisation gated on
 * the data binder, and release of bindings and handlers on teardown or destroy. NewPanel creates a
 * panel, runs a frame and records each event type it is given, or every type when none are given,
 * into mSeen. Each test then asserts the exact sequence raised.
 */
using System;
using System.Collections.Generic;
using Carbon.UI.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class UIComponentEventTests : UITestHost
	{
		[DataModelObject]
		public class Model : UIStandaloneData
		{
			[DataBindable] public UIString Title;
			protected override UIDataProfileSampleNames ProfileSampleNames => UIDataProfileSampleNameProvider<Model>.SampleNames;
		}

		private readonly List<UIEvent.EventType> mSeen = new List<UIEvent.EventType>();

		private UIPanel NewPanel(params UIEvent.EventType[] types)
		{
			UIPanel panel = Create<UIPanel>("Panel");
			Host.RunFrame();
			// Listening to every EventType when none are given lets the TriggerEvent test observe
			// each one.
			foreach (UIEvent.EventType type in types.Length > 0 ? types : Enum.GetValues<UIEvent.EventType>())
			{
				panel.RegisterEvent(type, e => mSeen.Add(e.Type));
			}
			return panel;
		}

		[Fact]
		public void FireEventCallsHandlersOfItsTypeThenReleasesTheEventToItsPool()
		{
			UIPanel panel = NewPanel(UIEvent.EventType.Hide);
			UIComponent.EventHandler removed = e => mSeen.Add(UIEvent.EventType.Refresh);
			UIComponent owner = null;
			panel.RegisterEvent(UIEvent.EventType.Show, e => owner = e.Owner);
			panel.RegisterEvent(UIEvent.EventType.Show, removed);
			// A handler unregistered before firing is never called, so Refresh never appears.
			panel.UnregisterEvent(UIEvent.EventType.Show, removed);
			UIShowEvent show = UIShowEvent.Get(panel);

			// Only Show handlers run, so the Hide listener stays silent.
			panel.FireEvent(show);

			Assert.Same(panel, owner);
			Assert.Empty(mSeen);
			// After firing, the event's Owner is null and the next Get hands back the same object,
			// showing the event went back to its pool.
			Assert.Null(show.Owner);
			Assert.Same(show, UIShowEvent.Get(panel));
		}

		[Fact]
		public void TriggerEventFiresTheTypesItsSwitchNamesAndNothingForOthers()
		{
			UIPanel panel = NewPanel();
			// These types are expected to fire nothing from TriggerEvent; every other type fires
			// exactly itself, once.
			var unnamed = new[] { UIEvent.EventType.SceneLoad, UIEvent.EventType.TextChange, UIEvent.EventType.RightClick,
				UIEvent.EventType.MiddleClick, UIEvent.EventType.GameObjectOnEnable, UIEvent.EventType.GameObjectOnDisable,
				UIEvent.EventType.Scroll, UIEvent.EventType.ChangeFloatValue, UIEvent.EventType.UIItemSet, UIEvent.EventType.FilterChanged };

			foreach (UIEvent.EventType type in Enum.GetValues<UIEvent.EventType>())
			{
				mSeen.Clear();
				panel.TriggerEvent(type);
				Assert.Equal(Array.IndexOf(unnamed, type) < 0 ? new[] { type } : new UIEvent.EventType[0], mSeen);
			}
		}

		[Fact]
		public void DisabledVisibleAndTriggerFireOnChangeAndTriggerOnFirstSet()
		{
			UIPanel panel = NewPanel(UIEvent.EventType.ComponentDisabled, UIEvent.EventType.ComponentEnabled,
				UIEvent.EventType.Show, UIEvent.EventType.Hide, UIEvent.EventType.Trigger);

			// Trace: Disabled false is already the state and fires nothing, true fires
			// ComponentDisabled, the repeat is ignored, and false fires ComponentEnabled. Visible
			// true fires nothing, false fires Hide and deactivates the object, and true fires
			// Show. Trigger fires on its first set even when false, not on the repeated false, and
			// again on the change to true.
			panel.Disabled = false;
			panel.Disabled = true;
			panel.Disabled = true;
			panel.Disabled = false;
			panel.Visible = true;
			panel.Visible = false;
			Assert.False(panel.gameObject.activeSelf);
			panel.Visible = true;
			panel.Trigger = false;
			panel.Trigger = false;
			panel.Trigger = true;

			Assert.True(panel.gameObject.activeSelf);
			Assert.Equal(new[] { UIEvent.EventType.ComponentDisabled, UIEvent.EventType.ComponentEnabled, UIEvent.EventType.Hide,
				UIEvent.EventType.Show, UIEvent.EventType.Trigger, UIEvent.EventType.Trigger }, mSeen);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void DeactivatingFiresMouseOutWhenOverThenOnDisableAndActivatingFiresOnEnable(bool over)
		{
			// If the pointer is over the panel, deactivation fires MouseOut before
			// GameObjectOnDisable. In every case MouseOver ends false.
			UIPanel panel = NewPanel(UIEvent.EventType.MouseOut, UIEvent.EventType.GameObjectOnDisable, UIEvent.EventType.GameObjectOnEnable);
			if (over)
			{
				panel.OnPointerEnter(new PointerEventData(EventSystem.current));
			}

			panel.gameObject.SetActive(false);
			panel.gameObject.SetActive(true);

			Assert.False(panel.MouseOver);
			var expected = new List<UIEvent.EventType> { UIEvent.EventType.GameObjectOnDisable, UIEvent.EventType.GameObjectOnEnable };
			if (over)
			{
				expected.Insert(0, UIEvent.EventType.MouseOut);
			}
			Assert.Equal(expected, mSeen);
		}

		[Fact]
		public void PointerEnterAndExitSetMouseOverAndFireOverAndOut()
		{
			UIPanel panel = NewPanel(UIEvent.EventType.MouseOver, UIEvent.EventType.MouseOut);
			var data = new PointerEventData(EventSystem.current);

			panel.OnPointerEnter(data);
			Assert.True(panel.MouseOver);
			panel.OnPointerExit(data);

			Assert.False(panel.MouseOver);
			Assert.Equal(new[] { UIEvent.EventType.MouseOver, UIEvent.EventType.MouseOut }, mSeen);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void DraggingFiresDragEventsOnlyWhenDraggable(bool draggable)
		{
			UIPanel panel = NewPanel(UIEvent.EventType.BeginDrag, UIEvent.EventType.Drag, UIEvent.EventType.EndDrag);
			// Without Draggable, begin, drag and end fire nothing and Dragging stays false.
			panel.Draggable = draggable;
			var data = new PointerEventData(EventSystem.current);

			panel.OnBeginDrag(data);
			Assert.Equal(draggable, panel.Dragging);
			panel.OnDrag(data);
			panel.OnEndDrag(data);

			Assert.False(panel.Dragging);
			Assert.Equal(draggable ? new[] { UIEvent.EventType.BeginDrag, UIEvent.EventType.Drag, UIEvent.EventType.EndDrag } : new UIEvent.EventType[0], mSeen);
		}

		[Fact]
		public void ParentRectTransformIsThatOfAParentWidgetElseNull()
		{
			UIPanel parent = Create<UIPanel>("Parent");
			UIPanel child = Create<UIPanel>("Child", parent);
			// A panel under a UI3DModel gets null even though it has a parent, while a panel under
			// another panel gets that panel's RectTransform.
			UIPanel modelChild = Create<UIPanel>("ModelChild", Create<UI3DModel>("Model"));

			Assert.Same(parent.RectTransform, child.ParentRectTransform);
			Assert.Null(modelChild.ParentRectTransform);
		}

		[Fact]
		public void StartInitialisesOnlyWhenTheBinderExists()
		{
			// With no binder, the frame's Start leaves the panel uninitialised. PostSetup, called
			// once the binder is back, completes initialisation.
			UIDataBinder.Instance = null;
			UIPanel panel = Create<UIPanel>("Panel");
			Host.RunFrame();
			Assert.False(panel.Initialized);
			UIDataBinder.Instance = mBinder;

			panel.PostSetup();

			Assert.True(panel.Initialized);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void TeardownOrDestroyReleasesBindingsAndHandlers(bool destroy)
		{
			UILabel label = Create<UILabel>("Label", null, false);
			TextMeshProUGUI text = Create<TextMeshProUGUI>("Text", label);
			// The label's Text is bound to the model's Title, and two frames are run so the label
			// shows "a" before the Show handler is added.
			Bind(label, UIDataBindingData.ContextType.Inherited, "", "", Property("Title", "Text"));
			label.gameObject.SetActive(true);
			var model = new Model();
			model.Connect();
			model.Title.Value = "a";
			mBinder.DataRoot = model;
			Host.RunFrames(2);
			label.RegisterEvent(UIEvent.EventType.Show, e => mSeen.Add(e.Type));

			if (destroy)
			{
				UnityEngine.Object.Destroy(label.gameObject);
			}
			else
			{
				label.Teardown();
			}
			// After either path, the later change to "b" does not reach the text and Show handlers
			// no longer run.
			Host.RunFrame();
			model.Title.Value = "b";
			Host.RunFrames(2);
			label.TriggerEvent(UIEvent.EventType.Show);

			Assert.False(label.Initialized);
			Assert.Equal("a", text.text);
			Assert.Empty(mSeen);
		}
	}
}
