using Carbon.Core.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Carbon.UI.Unity
{
    /// <summary>
    /// GUI Texture that can be data bound from the layout
    /// </summary>
    public class UITexture : UIWidgetComponent
    {
        //-------------------------------------------------------------------------- GET
        public RawImage Image
        {
            // Reuses the serialized reference when one is assigned; otherwise it looks up the
            // RawImage once and caches it.
            get { return m_Image ?? (m_Image = GetComponent<RawImage>()); }
        }

        /// <summary>
        /// Data bindable version of the Unity Texture field
        /// </summary>
        [DataBindable]
        public Texture Texture
        {
            get { return m_Texture; }
            set
            {
                // The image is only pushed and resized when the texture really changes, so
                // rebinding the same texture costs nothing.
                if (m_Texture != value)
                {
                    m_Texture = value;
                    Image.texture = m_Texture;

                    // Native size is applied first, so when both flags are set the aspect-ratio
                    // fit has the final say on size.
                    if (m_ForceNativeSize == true)
                        Image.SetNativeSize();

                    if (m_KeepAspectRatio == true)
                        SizeToParent();
                }
            }
        }

        /// <summary>
        /// Quick access to change the color of the texture
        /// </summary>
        [DataBindable]
        public Color Color
        {
            get { return m_Color; }
            set
            {
                if (m_Color != value)
                {
                    m_Color = value;
                    Image.color = m_Color;
                }
            }
        }

        //-------------------------------------------------------------------------- SET
        [SerializeField][LinkedProperty("Texture")]                         protected Texture   m_Texture;
        [SerializeField]                                                    protected bool      m_ForceNativeSize;
        [SerializeField][LinkedProperty("Color")]                           protected Color     m_Color = Color.white;
        [SerializeField]                                                    protected bool      m_KeepAspectRatio;
        [SerializeField]                                                    protected RawImage  m_Image;

        //-------------------------------------------------------------------------- PRIVATE
        protected RectTransform     mParentRect         = null;

        //--------------------------------------------------------------------------
        // UIWidgetComponent
        protected override void Initialize()
        {
            base.Initialize();

            if (m_KeepAspectRatio == true)
            {
                // SizeToParent returns early while this parent rect is null, and it is only looked
                // up here. This requires the transform to have a parent.
                mParentRect = Transform.parent.GetComponent<RectTransform>();
                SizeToParent();
            }
        }

        //--------------------------------------------------------------------------
        // UI
        protected void OnRectTransformDimensionsChange()
        {
            // Unity can raise this before Initialize has run, when there is no parent rect to fit
            // against yet.
            if (m_KeepAspectRatio == true && mInitialized == true)
                SizeToParent();
        }

        private void SizeToParent()
        {
            // There is nothing to fit without a texture or a parent rect.
            if (Image.texture == null || mParentRect == null)
                return;

            // For example, a 200x100 texture gives a ratio of 2.0.
            float aspectRatio   = Image.texture.width / (float)Image.texture.height;
            Vector2 texSize     = new Vector2(mParentRect.rect.width, mParentRect.rect.height);

            // At 90 or 270 degrees the image's width lies along the parent's height, so the bounds
            // are swapped. Rounding absorbs float drift such as 89.9999.
            if (Mathf.RoundToInt(RectTransform.eulerAngles.z) % 180 == 90)
                texSize = new Vector2(texSize.y, texSize.x); // Invert the bounds if the image is rotated

            float maxHeight = texSize.y;

            // Fit to the full height first, then shrink if that overflows the width. For example,
            // a 300x200 parent and a ratio of 2 give a width of 400, which is over 300, so the
            // result is 300x150.
            float newHeight = maxHeight;
            float newWidth  = newHeight * aspectRatio;

            if (newWidth > texSize.x)
            {
                newWidth     = texSize.x;
                newHeight    = newWidth / aspectRatio;
            }

            // Set with current anchors because when a rect transform is parented to another rect transform in Unity it is often podded
            // In that case the anchors are not at the extremes so we need to technically resize the podded-RT instead of its container
            RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, newWidth);
            RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, newHeight);
        }
    }
}
