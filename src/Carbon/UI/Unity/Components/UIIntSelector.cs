/*
 * Shows the GameObjects listed under the entry whose Id matches the selected integer and hides
 * every other object named in the serialized entries. The selection comes from the serialized
 * value at Awake, from data binding through SelectedId, or from a UI event whose owner's UserData
 * holds the number. Every path ends in EnableSelectorData, which fills two reusable scratch
 * collections on each call and empties them again before returning.
 */
using Carbon.Core.Collections;
using Carbon.Core.Unity;
using UnityEngine;

namespace Carbon.UI.Unity
{
    public class UIIntSelector : UIComponent
    {
        [System.Serializable]
        public class SelectorData
        {
            public int Id;
            public System.Collections.Generic.List<GameObject> DataList;
        }

        [SerializeField]
        protected System.Collections.Generic.List<SelectorData> m_SelectorDataList;

        [SerializeField, LinkedProperty("Id")]
        protected int m_SelectedId;

        [DataBindable]
        public int SelectedId
        {
            get => m_SelectedId;
            set
            {
                // The setter reapplies visibility even when the value is unchanged.
                m_SelectedId = value;
                EnableSelectorData(m_SelectedId);
            }
        }

        private const int                          kExpectedGameObjects = 10;
        private readonly Collection<GameObject>    mEnabledObjectScratchpad =
            new Collection<GameObject>(kExpectedGameObjects);
        private readonly Collection<GameObject>    mDisabledObjectScratchpad =
            new Collection<GameObject>(kExpectedGameObjects);

        protected void Awake()
        {
            EnableSelectorData(m_SelectedId);
        }

        public void SetSelection(UIEvent uiEvent)
        {
            // Null or empty UserData leaves the current selection as it is.
            if (!string.IsNullOrEmpty(uiEvent.Owner.UserData))
            {
                SelectedId = System.Convert.ToInt32(uiEvent.Owner.UserData);
            }
        }

        /// <summary>
        /// Example: entry Id 1 lists A and B, entry Id 2 lists B and C, and 2 is selected. The
        /// disabled list collects A, B and C once each, and the enabled list collects B and C. B
        /// and C are activated and dropped from the disabled list, so only A is deactivated. An
        /// object shared by a selected and an unselected entry stays active, and if no Id matches,
        /// every listed object is hidden.
        /// </summary>
        private void EnableSelectorData(int selectedId)
        {
            foreach (var data in m_SelectorDataList)
            {
                var enable = data.Id == selectedId;
                foreach (var dataObject in data.DataList)
                {
                    if (!mDisabledObjectScratchpad.Contains(dataObject))
                    {
                        mDisabledObjectScratchpad.Add(dataObject);
                    }
                    if (enable && !mEnabledObjectScratchpad.Contains(dataObject))
                    {
                        mEnabledObjectScratchpad.Add(dataObject);
                    }
                }
            }

            foreach (var enabledObject in mEnabledObjectScratchpad)
            {
                enabledObject.SetActiveExt(true);
                if (mDisabledObjectScratchpad.Contains(enabledObject))
                {
                    mDisabledObjectScratchpad.Remove(enabledObject);
                }
            }

            foreach (var disabledObject in mDisabledObjectScratchpad)
            {
                disabledObject.SetActiveExt(false);
            }

            mEnabledObjectScratchpad.Clear();
            mDisabledObjectScratchpad.Clear();
        }
    }
}
