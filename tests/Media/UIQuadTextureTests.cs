/*
 * Checks that UIQuadTexture passes its texture and colour into its Renderer's material. This
 * happens first when the object wakes after Quad sets the fields, and again whenever the Texture
 * and Color properties change.
 */
using UnityEngine;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class UIQuadTextureTests : UITestHost
	{
		private readonly Texture2D mTexture = new Texture2D(2, 1);

		private UIQuadTexture Quad()
		{
			GameObject quad = new GameObject("Quad");
			quad.SetActive(false);
			quad.AddComponent<Renderer>();
			UIQuadTexture view = quad.AddComponent<UIQuadTexture>();
			Host.SetField(view, "m_Texture", mTexture);
			Host.SetField(view, "m_Color", Color.red);
			quad.SetActive(true);
			return view;
		}

		[Fact]
		public void WakingGivesMaterialColourAndTexture()
		{
			Material material = Quad().Renderer.material;

			Assert.Equal(Color.red, material.color);
			Assert.Same(mTexture, material.mainTexture);
		}

		[Fact]
		public void TextureAndColorUpdateMaterial()
		{
			UIQuadTexture view = Quad();
			Texture2D texture = new Texture2D(1, 1);
			view.Texture = texture;
			view.Color = Color.blue;

			Assert.Equal(Color.blue, view.Renderer.material.color);
			Assert.Same(texture, view.Renderer.material.mainTexture);
		}
	}
}
