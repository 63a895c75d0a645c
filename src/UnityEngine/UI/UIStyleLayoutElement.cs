/*
 * Copies the layout settings serialized on this object onto its parent's LayoutElement, on enable
 * and then every frame, in edit mode as well. The parent's LayoutElement is looked up once and
 * cached. UpdateValues needs both a parent and that component to be present.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    /// <summary>
    /// Component that controls properties of the parent layout element.
    /// </summary>
    [ExecuteInEditMode]
    public class UIStyleLayoutElement : MonoBehaviour
    {
        private LayoutElement ParentLayout
        {
            // Cached after the first successful lookup, so after a reparent this keeps writing to
            // the first parent's LayoutElement.
            get { return mParentLayout ?? (mParentLayout = transform.parent.GetComponent<LayoutElement>()); }
        }

        private void OnEnable()
        {
            UpdateValues();
        }

        private void Update()
        {
            UpdateValues();
        }

        private void UpdateValues()
        {
            ParentLayout.ignoreLayout = m_IgnoreLayout;
            ParentLayout.minWidth = m_MinWidth;
            ParentLayout.minHeight = m_MinHeight;
            ParentLayout.preferredWidth = m_PreferredWidth;
            ParentLayout.preferredHeight = m_PreferredHeight;
            ParentLayout.flexibleWidth = m_FlexibleWidth;
            ParentLayout.flexibleHeight = m_FlexibleHeight;
            ParentLayout.layoutPriority = m_LayoutPriority;
        }


        private LayoutElement mParentLayout;


        [SerializeField]
        private bool m_IgnoreLayout = false;

        /// <summary>
        /// The default of -1 follows LayoutElement's rule that a negative size or flexible value
        /// leaves that setting unused.
        /// </summary>
        [SerializeField]
        private float m_MinWidth = -1;

        [SerializeField]
        private float m_MinHeight = -1;

        [SerializeField]
        private float m_PreferredWidth = -1;

        [SerializeField]
        private float m_PreferredHeight = -1;

        [SerializeField]
        private float m_FlexibleWidth = -1;

        [SerializeField]
        private float m_FlexibleHeight = -1;

        [SerializeField]
        private int m_LayoutPriority = 1;
    }
}
