/*
 * Drives an integer Animator parameter named state from the bound State property, and also writes
 * it every frame in Update.
 */
using UnityEngine;

namespace Carbon.UI.Unity
{
    [RequireComponent(typeof(Animator))]
    public class UIAnimation : UIWidgetComponent
    {
        [SerializeField]
        [LinkedProperty("State")]
        protected int m_State;

		private const string kStateName = "state";

        protected Animator mAnimator;
        public Animator Animator
        {
            get { return mAnimator ?? (mAnimator = GetComponent<Animator>()); }
        }

        [DataBindable]
        public int State
        {
            get { return m_State; }
            set
            {
                if (m_State != value)
                {
                    m_State = value;
                    if (gameObject.activeInHierarchy)
                    {
                        // Setting the value and then calling Update(0f) applies the new state
                        // right away instead of on the next frame. While the object is inactive
                        // this is skipped, and the next Update after activation applies the value.
                        Update();

                        // Force update of animator
                        Animator.Update(0f);
                    }
                }
            }
        }

        protected virtual void Update()
        {
            Animator.SetInteger(kStateName, m_State);
        }
    }
}
