// Stand-in for Unity's UnityEngine.Renderer (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Draws its GameObject with a material. <see cref="material"/> is this renderer's own instance: the first read
	/// copies <see cref="sharedMaterial"/> (or makes a new Material when there is none), and later reads return it.
	/// </summary>
	public class Renderer : Component
	{
		// This renderer's own material: not serialized, so a clone makes its own.
		[NonSerialized]
		private Material m_Material;

		/// <summary>The material the renderer was set up with, possibly shared with other renderers.</summary>
		public Material sharedMaterial { get; set; }

		public Material material
		{
			get
			{
				if (m_Material == null)
				{
					m_Material = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
					m_Material.name = (sharedMaterial != null ? sharedMaterial.name : "Default-Material") + " (Instance)";
				}
				return m_Material;
			}
			set
			{
				m_Material = value;
			}
		}
	}
}
