/*
 * Checks UITexture, which passes a texture and colour to its RawImage and sizes its rect either to
 * the texture's native size or, with keep-aspect, to fit its parent. Texture builds it inactive
 * under a 200 by 100 parent, sets the fields and rotation, then activates it and runs a frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class UITextureTests : UITestHost
	{
		private UITexture Texture(bool keepAspect, bool nativeSize = false, Texture texture = null, float angle = 0f)
		{
			RectTransform parent = Create<RectTransform>("Parent");
			parent.sizeDelta = new Vector2(200f, 100f);
			UITexture view = Create<UITexture>("Texture", parent, false);
			view.gameObject.AddComponent<RawImage>().texture = texture;
			Host.SetField(view, "m_Texture", texture);
			Host.SetField(view, "m_KeepAspectRatio", keepAspect);
			Host.SetField(view, "m_ForceNativeSize", nativeSize);
			view.transform.localEulerAngles = new Vector3(0f, 0f, angle);
			view.gameObject.SetActive(true);
			Host.RunFrame();
			return view;
		}

		[Theory]
		[InlineData(false, 100f, 100f)]
		[InlineData(true, 30f, 20f)]
		public void TextureGoesToImageAtNativeSizeWhenForced(bool nativeSize, float width, float height)
		{
			UITexture view = Texture(false, nativeSize);
			Texture2D texture = new Texture2D(30, 20);
			view.Texture = texture;

			Assert.Same(texture, view.Image.texture);
			// Unforced, the rect keeps a new RectTransform's 100 by 100 size; forced, it takes the
			// texture's 30 by 20.
			Assert.Equal(new Vector2(width, height), view.RectTransform.rect.size);
		}

		[Theory]
		[InlineData(0f, 200f, 50f)]
		[InlineData(90f, 100f, 25f)]
		public void KeepAspectFitsParentOnInitialisation(float angle, float width, float height)
		{
			UITexture view = Texture(true, false, new Texture2D(4, 1), angle);

			// A 4:1 texture fits the 200 by 100 parent at 200 by 50; rotated 90 degrees, its width
			// must fit the parent's height of 100, giving 100 by 25.
			Assert.Equal(new Vector2(width, height), view.RectTransform.rect.size);
		}

		[Fact]
		public void KeepAspectRefitsOnNewTextureAndRectChange()
		{
			UITexture view = Texture(true, false, new Texture2D(4, 1));
			view.Texture = new Texture2D(1, 2);
			// A 1:2 texture refits to the parent's height, giving 50 by 100.
			Assert.Equal(new Vector2(50f, 100f), view.RectTransform.rect.size);

			view.RectTransform.sizeDelta = new Vector2(10f, 10f);
			// Resizing the rect directly is undone by an immediate refit, without a frame.
			Assert.Equal(new Vector2(50f, 100f), view.RectTransform.rect.size);
		}

		[Fact]
		public void ColorTintsImage()
		{
			UITexture view = Texture(false);
			view.Color = Color.red;

			Assert.Equal(Color.red, view.Image.color);
		}
	}
}
