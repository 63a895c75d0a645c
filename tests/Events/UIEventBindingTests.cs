/*
 * Tests event bindings that call a named method on a component when an event fires. Binding builds
 * a Trigger binding of the given kind from a target component and a handler string made of a
 * component type, a slash and a method name. The tests cover strict bindings held in the prefab
 * field, flexible bindings that search upward for the component, and handler strings that resolve
 * to nothing.
 */
using System.Collections.Generic;
using Carbon.UI.Unity;
using UnityEngine;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class UIEventBindingTests : UITestHost
	{
		private static UIEventBinding Binding(UIEventBinding.HandlerType kind, Component target, string handler)
		{
			return new UIEventBinding(UIEvent.EventType.Trigger, kind, target != null ? target.gameObject : null, handler);
		}

		[Theory]
		[InlineData("UIPanel/TurnOffGameObject", true, false)]
		[InlineData("UIPanel/TurnOnGameObject", false, true)]
		[InlineData("UIPanel/ToggleGameObject", true, false)]
		[InlineData("UIPanel/ToggleGameObject", false, true)]
		public void StrictBindingFromPrefabCallsTheTargetsMethodOnceInitialised(string handler, bool active, bool expected)
		{
			UIPanel target = Create<UIPanel>("Target", null, active);
			UIPanel owner = Create<UIPanel>("Owner", null, false);
			// The binding is placed in the serialized field, as a prefab would hold it. Triggering
			// before activation does nothing because the owner has not initialised yet.
			Host.SetField(owner, "m_EventBindings", new List<UIEventBinding> { Binding(UIEventBinding.HandlerType.Strict, target, handler) });
			owner.TriggerEvent(UIEvent.EventType.Trigger);
			Assert.Equal(active, target.gameObject.activeSelf);
			owner.gameObject.SetActive(true);
			Host.RunFrame();

			owner.TriggerEvent(UIEvent.EventType.Trigger);

			Assert.Equal(expected, target.gameObject.activeSelf);
		}

		[Fact]
		public void FlexibleBindingAddedAfterInitialisationFindsTheComponentOnAnAncestorAtOnce()
		{
			UIPanel root = Create<UIPanel>("Root");
			// Neither the UILabel owner nor the plain RectTransform in the middle is a UIPanel, so
			// the flexible search passes them and reaches Root. It does so at once, even though
			// the binding is added after initialisation.
			UILabel owner = Create<UILabel>("Owner", Create<RectTransform>("Middle", root), false);
			Create<TMPro.TextMeshProUGUI>("Text", owner);
			owner.gameObject.SetActive(true);
			Host.RunFrame();

			owner.AddEventBinding(Binding(UIEventBinding.HandlerType.Flexible, null, "UIPanel/TurnOffGameObject"));
			owner.TriggerEvent(UIEvent.EventType.Trigger);

			Assert.False(root.gameObject.activeSelf);
		}

		/// <summary>
		/// Cases that must resolve nothing: empty text, a dot instead of a slash, an extra segment,
		/// a component the target lacks, a strict binding with no target, and a flexible search for
		/// a UILabel when the owner has none and no ancestors.
		/// </summary>
		[Theory]
		[InlineData(UIEventBinding.HandlerType.Strict, true, "")]
		[InlineData(UIEventBinding.HandlerType.Strict, true, "UIPanel.TurnOffGameObject")]
		[InlineData(UIEventBinding.HandlerType.Strict, true, "UIPanel/TurnOffGameObject/x")]
		[InlineData(UIEventBinding.HandlerType.Strict, true, "UILabel/TurnOffGameObject")]
		[InlineData(UIEventBinding.HandlerType.Strict, false, "UIPanel/TurnOffGameObject")]
		[InlineData(UIEventBinding.HandlerType.Flexible, false, "UILabel/TurnOffGameObject")]
		public void BindingNamingNoComponentRegistersNothing(UIEventBinding.HandlerType kind, bool withTarget, string handler)
		{
			UIPanel owner = Create<UIPanel>("Owner");
			Host.RunFrame();

			owner.AddEventBinding(Binding(kind, withTarget ? owner : null, handler));
			owner.TriggerEvent(UIEvent.EventType.Trigger);

			Assert.True(owner.gameObject.activeSelf);
		}
	}
}
