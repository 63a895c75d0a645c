/*
 * Finds a component by type name on a transform or, failing that, on the nearest ancestor that has
 * one; returns null otherwise.
 */
using UnityEngine;

namespace Carbon.UI.Unity
{
	public static class TransformExtensions
	{
		public static Component FindComponent(this Transform transform, string name)
		{
			while (transform != null)
			{
				var component = transform.GetComponent(name);
				if (component != null)
				{
					return component;
				}

				transform = transform.parent;
			}
			
			return null;
		}
	}
	}
