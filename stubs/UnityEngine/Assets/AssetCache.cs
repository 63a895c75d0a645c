// Part of the stand-in for Unity's asset loading (the Unity host is not available here): remembers loaded assets so that
// loading the same asset again returns the same object, as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal sealed class AssetCache
	{
		private readonly Dictionary<string, List<Object>> m_ByFile = new Dictionary<string, List<Object>>(StringComparer.Ordinal);

		/// <summary>
		/// The asset of <paramref name="file"/> as a <paramref name="type"/>: the object loaded before when there is one,
		/// else a new one. A Unity YAML asset is read once and is of one type (null when asked for another); any other
		/// file gives a placeholder of the asked type (see <see cref="AssetPlaceholders"/>).
		/// </summary>
		public Object Load(string file, Type type)
		{
			if (UnityYamlAsset.IsYamlFile(file))
			{
				Object existing = Find(file, typeof(Object));
				if (existing == null)
				{
					existing = AssetPlaceholders.LoadYaml(file, null);
					if (existing == null)
					{
						return null;
					}
					Add(file, existing);
				}
				return type.IsInstanceOfType(existing) ? existing : null;
			}

			Object cached = Find(file, type);
			if (cached != null)
			{
				return cached;
			}
			Object created = AssetPlaceholders.Create(file, type);
			if (created == null || !type.IsInstanceOfType(created))
			{
				return null;
			}
			Add(file, created);
			return created;
		}

		/// <summary>
		/// The live object loaded from <paramref name="file"/> that is a <paramref name="type"/> (a GameObject asset asked
		/// for as one of its components gives that component), or null.
		/// </summary>
		public Object Find(string file, Type type)
		{
			List<Object> loaded;
			if (!m_ByFile.TryGetValue(file, out loaded))
			{
				return null;
			}
			loaded.RemoveAll(item => item == null);
			foreach (Object item in loaded)
			{
				if (type.IsInstanceOfType(item))
				{
					return item;
				}
			}
			if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
			{
				foreach (Object item in loaded)
				{
					GameObject gameObject = item as GameObject;
					if (gameObject != null)
					{
						Component component = gameObject.GetComponent(type);
						if (component != null)
						{
							return component;
						}
					}
				}
			}
			if (type == typeof(GameObject))
			{
				foreach (Object item in loaded)
				{
					Component component = item as Component;
					if (component != null)
					{
						return component.gameObject;
					}
				}
			}
			return null;
		}

		public void Add(string file, Object asset)
		{
			List<Object> loaded;
			if (!m_ByFile.TryGetValue(file, out loaded))
			{
				loaded = new List<Object>();
				m_ByFile[file] = loaded;
			}
			loaded.Add(asset);
		}

		/// <summary>Every live object loaded so far.</summary>
		public List<Object> All()
		{
			List<Object> result = new List<Object>();
			foreach (List<Object> loaded in m_ByFile.Values)
			{
				foreach (Object item in loaded)
				{
					if (item != null)
					{
						result.Add(item);
					}
				}
			}
			return result;
		}

		public void Clear()
		{
			m_ByFile.Clear();
		}
	}
}
