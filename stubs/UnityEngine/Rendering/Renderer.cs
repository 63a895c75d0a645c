// Stand-in for Unity's UnityEngine.Renderer (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		// Not serialized, so a clone makes its own.
		[NonSerialized]
		private Material m_Material;

		// This renderer's own material, made on first use.
		public Material material
		{
			get { return m_Material ?? (m_Material = new Material()); }
		}
	}
}
