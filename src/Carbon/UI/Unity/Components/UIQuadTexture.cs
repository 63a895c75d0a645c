/*
 * Drives a Renderer's material texture and color from two bindable properties. The serialized
 * values are applied in Awake, and the material is destroyed along with the component.
 */
using UnityEngine;

namespace Carbon.UI.Unity
{
    public class UIQuadTexture : UIComponent
    {
        [SerializeField]
        [LinkedProperty("Texture")]
        protected Texture m_Texture;

        [SerializeField,]
        [LinkedProperty("Color")]
        protected Color m_Color = Color.white;
        
        [SerializeField]
        protected Renderer m_Renderer;

        /// <summary>
        /// Falls back to the Renderer on this GameObject when none is assigned, and caches it in
        /// the field.
        /// </summary>
        public Renderer Renderer { get => m_Renderer != null ? m_Renderer : (m_Renderer = GetComponent<Renderer>()); }

        [DataBindable]
        public Texture Texture
        {
            get => m_Texture;
            set
            {
                if (m_Texture != value)
                {
                    m_Texture                   = value;
                    // Renderer.material gives this renderer its own material instance, so the
                    // change affects only this object; OnDestroy releases that instance.
                    Renderer.material.mainTexture = m_Texture;
                }
            }
        }

        [DataBindable]
        public Color Color
        {
            get => m_Color;
            set
            {
                if (m_Color != value)
                {
                    m_Color                     = value;
                    Renderer.material.color     = m_Color;
                }
            }
        }

        private void Awake()
        {
            Renderer.material.color         = m_Color;
            Renderer.material.mainTexture   = m_Texture;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Destroy(Renderer.material);
        }
    }
}
