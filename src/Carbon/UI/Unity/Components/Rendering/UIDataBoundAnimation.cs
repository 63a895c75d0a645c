/*
 * Exposes five int, five float and five bool bindable properties that set the Animator parameters
 * IntParam1 through BoolParam5 on the assigned Animator. Each setter stores its value in a
 * per-type dictionary keyed by parameter hash and applies it at once with a zero-length Animator
 * update. The dictionaries keep their values across deactivation, so OnEnable replays every stored
 * value. When m_ForceAnimatorOnEnable is set, OnEnable also steps the Animator forward in large
 * jumps to reach its final state. Getters read the stored values, not the Animator.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Carbon.UI.Unity
{
    [RequireComponent(typeof(Animator))]
    public class UIDataBoundAnimation : UIWidgetComponent
    {
        /// <summary>
        /// This value defines how many times the Animator is forced to update
        /// as soon as the GameObject is enabled.
        /// </summary>
        private const int kMaximumExpectedDepthOfStateMachine = 10;

        /// <summary>
        /// This defines how much time to simulate per update in forcing the
        /// Animator to construct the proper state.
        /// </summary>
        private const float kExpectedMaxTransitionLength = 10000.0f;

        /// <summary>
        /// The name hashes are computed once and serve both as Animator parameter ids and as
        /// dictionary keys.
        /// </summary>
        private static readonly int kInt1Hash = Animator.StringToHash("IntParam1");
        private static readonly int kInt2Hash = Animator.StringToHash("IntParam2");
        private static readonly int kInt3Hash = Animator.StringToHash("IntParam3");
        private static readonly int kInt4Hash = Animator.StringToHash("IntParam4");
        private static readonly int kInt5Hash = Animator.StringToHash("IntParam5");

        private static readonly int kFloat1Hash = Animator.StringToHash("FloatParam1");
        private static readonly int kFloat2Hash = Animator.StringToHash("FloatParam2");
        private static readonly int kFloat3Hash = Animator.StringToHash("FloatParam3");
        private static readonly int kFloat4Hash = Animator.StringToHash("FloatParam4");
        private static readonly int kFloat5Hash = Animator.StringToHash("FloatParam5");

        private static readonly int kBool1Hash = Animator.StringToHash("BoolParam1");
        private static readonly int kBool2Hash = Animator.StringToHash("BoolParam2");
        private static readonly int kBool3Hash = Animator.StringToHash("BoolParam3");
        private static readonly int kBool4Hash = Animator.StringToHash("BoolParam4");
        private static readonly int kBool5Hash = Animator.StringToHash("BoolParam5");

        /// <summary>
        /// These hold the last value set for each parameter. A parameter that was never set has no
        /// entry and reads as its type's default.
        /// </summary>
        private readonly Dictionary<int, int> mIntValues = new Dictionary<int, int>(5);
        private readonly Dictionary<int, float> mFloatValues = new Dictionary<int, float>(5);
        private readonly Dictionary<int, bool> mBoolValues = new Dictionary<int, bool>(5);

        /// <summary>
        /// Serialized separately from the required Animator, so every write goes to this assigned
        /// one, which must be set. The activity of this Animator's own GameObject decides whether
        /// values are applied.
        /// </summary>
        [SerializeField]
        protected Animator m_Animator;

        /// <summary>
        /// When true, OnEnable fast-forwards the Animator after replaying the stored values. When
        /// false, it only replays them.
        /// </summary>
        [SerializeField]
        private bool m_ForceAnimatorOnEnable;

        [DataBindable]
        public int IntParam1
        {
            // A parameter that was never set returns 0 here, even if the Animator controller has a
            // different default.
            get{ return GetIntValue(kInt1Hash);}
            set { SetIntValue(kInt1Hash, value);}
        }

        [DataBindable]
        public int IntParam2
        {
            get { return GetIntValue(kInt2Hash); }
            set { SetIntValue(kInt2Hash, value); }
        }

        [DataBindable]
        public int IntParam3
        {
            get { return GetIntValue(kInt3Hash); }
            set { SetIntValue(kInt3Hash, value); }
        }

        [DataBindable]
        public int IntParam4
        {
            get { return GetIntValue(kInt4Hash); }
            set { SetIntValue(kInt4Hash, value); }
        }

        [DataBindable]
        public int IntParam5
        {
            get { return GetIntValue(kInt5Hash); }
            set { SetIntValue(kInt5Hash, value); }
        }

        [DataBindable]
        public float FloatParam1
        {
            get { return GetFloatValue(kFloat1Hash); }
            set { SetFloatValue(kFloat1Hash, value); }
        }

        [DataBindable]
        public float FloatParam2
        {
            get { return GetFloatValue(kFloat2Hash); }
            set { SetFloatValue(kFloat2Hash, value); }
        }

        [DataBindable]
        public float FloatParam3
        {
            get { return GetFloatValue(kFloat3Hash); }
            set { SetFloatValue(kFloat3Hash, value); }
        }

        [DataBindable]
        public float FloatParam4
        {
            get { return GetFloatValue(kFloat4Hash); }
            set { SetFloatValue(kFloat4Hash, value); }
        }

        [DataBindable]
        public float FloatParam5
        {
            get { return GetFloatValue(kFloat5Hash); }
            set { SetFloatValue(kFloat5Hash, value); }
        }

        [DataBindable]
        public bool BoolParam1
        {
            get { return GetBoolValue(kBool1Hash); }
            set { SetBoolValue(kBool1Hash, value); }
        }

        [DataBindable]
        public bool BoolParam2
        {
            get { return GetBoolValue(kBool2Hash); }
            set { SetBoolValue(kBool2Hash, value); }
        }

        [DataBindable]
        public bool BoolParam3
        {
            get { return GetBoolValue(kBool3Hash); }
            set { SetBoolValue(kBool3Hash, value); }
        }

        [DataBindable]
        public bool BoolParam4
        {
            get { return GetBoolValue(kBool4Hash); }
            set { SetBoolValue(kBool4Hash, value); }
        }

        [DataBindable]
        public bool BoolParam5
        {
            get { return GetBoolValue(kBool5Hash); }
            set { SetBoolValue(kBool5Hash, value); }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Values set while the Animator's object was inactive were only stored, so they are
            // replayed here. Forced updates for each value are skipped because the fast-forward
            // below, or the Animator's normal update, comes after.
            foreach (var kvp in mIntValues)
            {
                SetAnimation(kvp.Key, kvp.Value, forceUpdate: false);
            }

            foreach (var kvp in mFloatValues)
            {
                SetAnimation(kvp.Key, kvp.Value, forceUpdate: false);
            }

            foreach (var kvp in mBoolValues)
            {
                SetAnimation(kvp.Key, kvp.Value, forceUpdate: false);
            }

            if (m_ForceAnimatorOnEnable)
            {
                // Ten updates of 10000 seconds each are meant to carry the state machine through
                // up to ten chained transitions of any length. The Animator then lands in the
                // state the parameters imply instead of animating toward it.
                for (var i = 0; i < kMaximumExpectedDepthOfStateMachine; ++i)
                {
                    m_Animator.Update(kExpectedMaxTransitionLength);
                }
            }
        }

        private void SetAnimation(int stateHash, int value, bool forceUpdate = true)
        {
            // While the Animator's object is inactive the write is skipped. The value stays in its
            // dictionary, and OnEnable applies it later.
            if (m_Animator.gameObject.activeInHierarchy)
            {

                m_Animator.SetInteger(stateHash, value);

                if (forceUpdate)
                {
                    // Update(0f) evaluates the Animator now without advancing time, so the change
                    // is visible in the same frame.
                    m_Animator.Update(0f);
                }
            }
        }

        /// <summary>
        /// The float and bool overloads mirror the int one. C# picks the overload from the value's
        /// type, so each dictionary's value type selects the matching Animator setter.
        /// </summary>
        private void SetAnimation(int stateHash, float value, bool forceUpdate = true)
        {
            if (m_Animator.gameObject.activeInHierarchy)
            {
                m_Animator.SetFloat(stateHash, value);

                if (forceUpdate)
                {
                    m_Animator.Update(0f);
                }
            }
        }

        private void SetAnimation(int stateHash, bool value, bool forceUpdate = true)
        {
            if (m_Animator.gameObject.activeInHierarchy)
            {
                m_Animator.SetBool(stateHash, value);

                if (forceUpdate)
                {
                    m_Animator.Update(0f);
                }
            }
        }

        private int GetIntValue(int hash)
        {
            int value;
            if(mIntValues.TryGetValue(hash, out value))
            {
                return value;
            }

            return 0;
        }

        private float GetFloatValue(int hash)
        {
            float value;
            if (mFloatValues.TryGetValue(hash, out value))
            {
                return value;
            }

            return 0.0f;
        }

        private bool GetBoolValue(int hash)
        {
            bool value;
            if (mBoolValues.TryGetValue(hash, out value))
            {
                return value;
            }

            return false;
        }

        private void SetIntValue(int hash, int value)
        {
            // The value is stored and applied with no change check, so setting an unchanged value
            // still forces an Animator update.
            mIntValues[hash] = value;
            SetAnimation(hash, value);
        }

        private void SetFloatValue(int hash, float value)
        {
            mFloatValues[hash] = value;
            SetAnimation(hash, value);
        }

        private void SetBoolValue(int hash, bool value)
        {
            mBoolValues[hash] = value;
            SetAnimation(hash, value);
        }
    }
}
