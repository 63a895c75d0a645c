/*
 * Checks UIAnimation's state and UIDataBoundAnimation's numbered Int, Float and Bool params, each
 * of which drives the Animator parameter of the same name. Bound builds the component inactive,
 * points m_Animator at the Animator on the same object and sets the force flag, so enabling is
 * what applies any pending values. Set and Get use reflection so that the numbered properties can
 * be looped over by name.
 */
using UnityEngine;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class UIAnimationTests : UITestHost
	{
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void StateSetsAndUpdatesAnimatorWhenActive(bool active)
		{
			UIAnimation animation = Create<UIAnimation>("Animation", null, active);
			animation.State = 3;

			// While inactive, the state reaches neither the parameter nor an update; when active,
			// it sets the parameter and updates the Animator once.
			Assert.Equal(active ? 3 : 0, animation.Animator.GetInteger("state"));
			Assert.Equal(active ? 1 : 0, animation.Animator.UpdateCount);
		}

		private static UIDataBoundAnimation Bound(bool active, bool force = false)
		{
			UIDataBoundAnimation bound = Create<UIDataBoundAnimation>("Bound", null, false);
			Host.SetField(bound, "m_Animator", bound.GetComponent<Animator>());
			Host.SetField(bound, "m_ForceAnimatorOnEnable", force);
			bound.gameObject.SetActive(active);
			return bound;
		}

		[Fact]
		public void EachParamSetsAnimatorParameterOfItsName()
		{
			UIDataBoundAnimation bound = Bound(true);
			Animator animator = bound.GetComponent<Animator>();
			for (int i = 1; i <= 5; i++)
			{
				Set(bound, "IntParam" + i, i);
				Set(bound, "FloatParam" + i, i + 0.5f);
				// Odd indexes set true and even indexes set false, so the five bools can be told
				// apart.
				Set(bound, "BoolParam" + i, i % 2 == 1);
			}

			for (int i = 1; i <= 5; i++)
			{
				Assert.Equal(i, animator.GetInteger("IntParam" + i));
				Assert.Equal(i + 0.5f, animator.GetFloat("FloatParam" + i));
				Assert.Equal(i % 2 == 1, animator.GetBool("BoolParam" + i));
				Assert.Equal(i, Get(bound, "IntParam" + i));
				Assert.Equal(i + 0.5f, Get(bound, "FloatParam" + i));
				Assert.Equal(i % 2 == 1, Get(bound, "BoolParam" + i));
			}
		}

		[Fact]
		public void InactiveParamsApplyWhenEnabled()
		{
			UIDataBoundAnimation bound = Bound(false);
			Animator animator = bound.GetComponent<Animator>();
			bound.IntParam1 = 4;
			bound.FloatParam2 = 2.5f;
			bound.BoolParam3 = true;
			// While inactive, the values are held back from the Animator.
			Assert.Equal(0, animator.GetInteger("IntParam1"));

			bound.gameObject.SetActive(true);
			Assert.Equal(4, animator.GetInteger("IntParam1"));
			Assert.Equal(2.5f, animator.GetFloat("FloatParam2"));
			Assert.True(animator.GetBool("BoolParam3"));
		}

		[Theory]
		[InlineData(false, 0)]
		[InlineData(true, 10)]
		public void ForceAnimatorOnEnableUpdatesIt(bool force, int updates)
		{
			// With the force flag the Animator updates 10 times on enable, and without it none.
			Assert.Equal(updates, Bound(true, force).GetComponent<Animator>().UpdateCount);
		}

		private static void Set(object target, string name, object value) => target.GetType().GetProperty(name).SetValue(target, value);

		private static object Get(object target, string name) => target.GetType().GetProperty(name).GetValue(target);
	}
}
