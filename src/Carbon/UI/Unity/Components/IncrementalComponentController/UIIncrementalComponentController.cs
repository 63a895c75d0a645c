/*
 * Moves a progress value from 0 to 1 over time. It pushes that value, shaped by an animation
 * curve, to the IUIIncrementalComponent on each listed GameObject, together with the start, end
 * and max values. TriggerIncrementing starts or rewinds the HandleTicking coroutine, which adds a
 * step from DeterminePercentIncrease each frame until progress reaches 1 and then fires a trigger
 * event. FinishIncrementing jumps a running animation to its end. The bound setters, the triggers
 * and the coroutine all share mTicking and mCurrentPercent.
 */
using System;
using System.Collections;
using Carbon.Core.Unity;
using UnityEngine;

namespace Carbon.UI.Unity
{
    public class UIIncrementalComponentController : UIComponent
    {
        [SerializeField]
        [LinkedProperty("StartingValue")]
        private float m_StartingValue;

        [SerializeField]
        [LinkedProperty("EndingValue")]
        private float m_EndingValue;
		
        [SerializeField]
        [LinkedProperty("MaxValue")]
        private float m_MaxValue;

        [SerializeField]
        private float m_IncreasingPerSecValue;

        [SerializeField]
        private float m_DecreasingPerSecValue;

        [SerializeField]
        private bool m_TicksPercentBased;

        [SerializeField]
        private GameObject[] m_ComponentsToIncrement;

        [SerializeField]
        private AnimationCurve m_ProgressVisualizationCurve;

        private bool mTicking;
        private float mCurrentPercent;

        [DataBindable]
        public float StartingValue
        {
            get { return m_StartingValue; }
            // Changing any of the three bound values resets progress to 0. A running coroutine
            // continues from there; an idle one is neither restarted nor redrawn.
            set
            {
                if (m_StartingValue != value)
                {
                    m_StartingValue = value;
                    mCurrentPercent = 0;
                }
            }
        }
		
        [DataBindable]
        public float EndingValue
        {
            get { return m_EndingValue; }
            set
            {
                if (m_EndingValue != value)
                {
                    m_EndingValue = value;
                    mCurrentPercent = 0;
                }
            }
        }

        [DataBindable]
        public float MaxValue
        {
            get { return m_MaxValue; }
            set
            {
                if (m_MaxValue != value)
                {
                    m_MaxValue = value;
                    mCurrentPercent = 0;
                }
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // Cleared here because deactivating the object stops the coroutine before it reaches
            // its own reset. A stale true would stop TriggerIncrementing from ever starting a new
            // run.
            mTicking = false;
        }

        protected override void Initialize()
        {
            base.Initialize();

            UpdateComponents();
        }

        public void TriggerIncrementing(UIEvent uiEvent)
        {
            // A trigger during a running animation only rewinds progress to 0. The existing
            // coroutine carries on, so a second one is never started.
            mCurrentPercent = 0;
            if (!mTicking)
            {
                StartCoroutine(HandleTicking());
            }
        }

        public void FinishIncrementing(UIEvent uiEvent)
        {
            if (mTicking)
            {
                // Setting 1 ends the loop at its next check. The coroutine then redraws at 1 and
                // fires the trigger event.
                mCurrentPercent = 1.0f;
            }
        }

        private IEnumerator HandleTicking()
        {
            mTicking = true;
            mCurrentPercent = 0f;

            while (mCurrentPercent < 1f)
            {
                mCurrentPercent += DeterminePercentIncrease();
                UpdateComponents();
                yield return null;
            }

            // Progress usually overshoots, for example 0.98 plus a step of 0.05 gives 1.03, so it
            // is pinned to exactly 1 before the final update.
            mTicking = false;
            mCurrentPercent = 1f;
            UpdateComponents();
            FireEvent(UITriggerEvent.Get(this));
        }

        private void UpdateComponents()
        {
            var incrementing = EndingValue > StartingValue;
            foreach (var component in m_ComponentsToIncrement)
            {
                // Each listed GameObject must carry an IUIIncrementalComponent; OnDrawGizmos
                // asserts this in the editor.
                component.GetComponent<IUIIncrementalComponent>().SetIncrementalOutput(
                    StartingValue, EndingValue, MaxValue, m_ProgressVisualizationCurve.Evaluate(mCurrentPercent), incrementing);
            }
        }

        private float DeterminePercentIncrease()
        {
            var increasing = EndingValue > StartingValue;
            if (m_TicksPercentBased)
            {
                // In percent mode the rate is progress per second. A rate of 0.5 with a 0.02 s
                // frame adds 0.01 per frame, so a run takes 2 seconds.
                return increasing
                    ? Time.deltaTime * m_IncreasingPerSecValue
                    : Time.deltaTime * m_DecreasingPerSecValue;
            }
            else
            {
                // Ticks in the scale of per second and derived from the total difference.

                // i.e. from 0-100 the perSec will take a base value of that difference instead of 1.

                var scale = Math.Abs(EndingValue - StartingValue);
                // In value mode the rate is in value units per second. Going from 0 to 100 at 50
                // per second adds 50 * 0.02 / 100 = 0.01 per 0.02 s frame, which is again 2
                // seconds. When start equals end, the float division gives infinity or NaN and the
                // loop ends after one step.
                return (increasing
                    ? m_IncreasingPerSecValue
                    : m_DecreasingPerSecValue) * Time.deltaTime / scale;
            }
        }

        private void OnDrawGizmos()
        {
            if (m_ComponentsToIncrement == null || m_ComponentsToIncrement.Length == 0)
            {
                return;
            }

            foreach (var incrementComponent in m_ComponentsToIncrement)
            {
                if (incrementComponent == null)
                {
                    continue;
                }

                Debug.Assert(incrementComponent.GetComponent<IUIIncrementalComponent>() != null
                    , "Expected to have an incremental component for: " + incrementComponent.name);
            }
        }
    }
}
