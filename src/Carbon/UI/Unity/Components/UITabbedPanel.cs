/*
 * Shows one UIPanel from a named list and hides the others. The first tab is selected during
 * Initialize, and the panel switches when a tab name arrives through data binding or through a UI
 * event owner's UserData.
 */
using System.Collections.Generic;
using Carbon.Core.Unity;
using UnityEngine;

namespace Carbon.UI.Unity
{
    public class UITabbedPanel : UIWidgetComponent
    {
        [System.Serializable]
        public class TabData
        {
            public string Name;
            public UIPanel Panel;
        }

        [UIComponentEditorExcluded, SerializeField]
        protected List<TabData> m_Tabs;

        [SerializeField, Header("Enable/Disable displayed panel block raycast.")]
        private bool isBlockRaycastsAllowed = true;

        [SerializeField]
        private bool m_TurnOffTabs;

        private string mCurrentTab;
        
        [DataBindable]
        public string CurrentTab
        {
            get => mCurrentTab;
            set
            {
                mCurrentTab = value;
                ShowPanel(mCurrentTab);
            }
        }

        protected override void Initialize()
        {
            // Requires at least one entry in m_Tabs; the current tab is set before base
            // initialization runs.
            CurrentTab = m_Tabs[0].Name;
            base.Initialize();
        }

        public void ShowPanel(string tabName)
        {
            foreach (var tab in m_Tabs)
            {
                // Names are compared exactly: an unknown name hides every panel, and duplicate
                // names show all matching panels.
                var showTab                 = tab.Name == tabName;

                tab.Panel.Alpha             = showTab ? 1F : 0F;

                if (tab.Panel.CanvasGroup != null)
                {
                    // Hidden panels never block raycasts; the shown panel blocks them only when
                    // isBlockRaycastsAllowed is set.
                    tab.Panel.CanvasGroup.blocksRaycasts = showTab ? isBlockRaycastsAllowed : false;
                }

                if (m_TurnOffTabs)
                {
                    tab.Panel.gameObject.SetActiveExt(showTab);
                }
            }
        }

        public void HandleTabButtonClick(UIEvent uiEvent)
        {
            // Only click events switch tabs; any other event passed here is ignored.
            if (uiEvent is UIClickEvent)
            {
                HandleTabShowEvent(uiEvent);
            }
        }

        public void HandleTabShowEvent(UIEvent uiEvent)
        {
            CurrentTab = uiEvent.Owner.UserData;
        }
    }

}
