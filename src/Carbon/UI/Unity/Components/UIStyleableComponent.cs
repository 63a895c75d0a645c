/*
 * Holds a style prefab reference, the live style instance parented under this component, and the
 * Animator found inside that instance.
 */
using Carbon.Core.Unity;
using UnityEngine;

namespace Carbon.UI.Unity
{
    [ExecuteInEditMode]
    public abstract class UIStyleableComponent<T> : UIWidgetComponent where T : UIStyle
    {
        [UIComponentEditorExcluded, SerializeField]
        protected T                             m_Style;

        [SerializeField, HideInInspector] protected T m_StyleInstance;

        [SerializeField, UIComponentEditorExcluded]
        protected Animator m_Animator;
        
        public virtual void SetStyle(T styleInstance)
        {
            if (m_StyleInstance != null)
            {
                // DestroyImmediate also removes a replaced style in edit mode. The new instance
                // keeps its local transform values, and its first Animator becomes m_Animator.
                Object.DestroyImmediate(m_StyleInstance.gameObject);
            }

            m_StyleInstance = styleInstance;
            m_StyleInstance.transform.SetParent(transform, false);

            m_Animator = m_StyleInstance.GetComponentInChildren<Animator>();
        }
    }
}
