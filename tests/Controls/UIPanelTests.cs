/*
 * Checks how UIPanel connects to its surroundings: Alpha driving a CanvasGroup, front-end and HUD
 * panels registering with registrars added to UIService, and an InputService being bound and
 * unbound.
 */
using System.Collections.Generic;
using Carbon.Core.Services;
using Carbon.Presentation.Unity;
using Carbon.UI.Unity;
using UnityEngine;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class UIPanelTests : UITestHost
	{
		/// <summary>
		/// Records what the service registers and unregisters, so the test can check the list after
		/// each step.
		/// </summary>
		private class Registrar<T> : IComponentRegistrar<T> where T : class
		{
			public readonly List<T> Registered = new List<T>();
			public void Register(T component) => Registered.Add(component);
			public void Unregister(T component) => Registered.Remove(component);
		}

		[Theory]
		[InlineData(0.5f, true)]
		[InlineData(0f, false)]
		public void AlphaSetsTheCanvasGroupAndBlocksRaycastsAboveZero(float alpha, bool blocks)
		{
			UIPanel panel = Create<UIPanel>("Panel");
			CanvasGroup group = panel.gameObject.AddComponent<CanvasGroup>();
			// Starts blocksRaycasts at the opposite of the expected value, so the assertion sees a
			// change. Blocking is expected only for an alpha above zero.
			group.blocksRaycasts = !blocks;

			panel.Alpha = alpha;

			Assert.Equal((alpha, blocks), (group.alpha, group.blocksRaycasts));
		}

		[Fact]
		public void FEAndHUDPanelsAreRegisteredWhileInitialised()
		{
			AssertRegisteredWhileInitialised<UIFEPanel>();
			AssertRegisteredWhileInitialised<UIHUDPanel>();
		}

		/// <summary>
		/// A new panel is not registered until a frame runs, and destroying it unregisters it. The
		/// registrar is removed in finally so it does not stay in the shared UIService if an
		/// assertion fails.
		/// </summary>
		private static void AssertRegisteredWhileInitialised<T>() where T : UIPanel
		{
			Registrar<T> registrar = new Registrar<T>();
			UIService.Instance.AddRegistrar(registrar);
			try
			{
				T panel = Create<T>("Panel");
				Assert.Empty(registrar.Registered);
				Host.RunFrame();
				Assert.Equal(new[] { panel }, registrar.Registered);
				Object.DestroyImmediate(panel.gameObject);
				Assert.Empty(registrar.Registered);
			}
			finally
			{
				UIService.Instance.RemoveRegistrar(registrar);
			}
		}

		[Fact]
		public void InputServiceIsBoundAndUnbound()
		{
			UIPanel panel = Create<UIPanel>("Panel");
			// Bind puts the service into the private mInputService field, and Unbind sets that
			// field back to null.
			InputService service = new InputService();

			((IUse<InputService>)panel).Bind(service);
			Assert.Same(service, Host.GetField(panel, "mInputService"));
			((IUse<InputService>)panel).Unbind(service);

			Assert.Null(Host.GetField(panel, "mInputService"));
		}
	}
}
