// Stand-in for Unity's Object.Instantiate cloning; written from this project's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	// Clones a GameObject hierarchy: same names (root + "(Clone)"), active flags, layers, transforms and component order; new component
	// instances through their constructors; serialized fields (see SerializedFields) copied with references to objects inside the
	// hierarchy pointed at their clones, other Object references kept, plain serializable classes, arrays and lists copied deep.
	// Awake/OnEnable follow when the clone is active in the hierarchy. Other Objects (assets) are copied field by field.
	internal static class ObjectCloner
	{
		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, bool hasParent)
		{
			if ((object)parent != null && parent.IsDestroyed)
			{
				parent = null;
			}
			Component component = original as Component;
			GameObject go = original as GameObject;
			if (go == null && component != null)
			{
				go = component.m_GameObject;
			}
			if (go == null)
			{
				return CloneAsset(original);
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneGameObject(go, parent, worldPositionStays || !hasParent, map);
			return component != null ? (Object)map[component] : clone;
		}

		private static GameObject CloneGameObject(GameObject source, Transform parent, bool keepWorld, Dictionary<object, object> map)
		{
			List<KeyValuePair<Component, Component>> components = new List<KeyValuePair<Component, Component>>();
			List<KeyValuePair<Transform, Transform>> transforms = new List<KeyValuePair<Transform, Transform>>();
			GameObject root = BuildStructure(source, true, map, components, transforms);

			foreach (KeyValuePair<Transform, Transform> pair in transforms)
			{
				CopyTransform(pair.Key, pair.Value);
			}
			foreach (KeyValuePair<Transform, Transform> pair in transforms)
			{
				RectTransform rect = pair.Value as RectTransform;
				if (rect != null)
				{
					rect.RememberSize();
				}
			}
			foreach (KeyValuePair<Component, Component> pair in components)
			{
				CopyComponent(pair.Key, pair.Value, map);
			}
			root.name = source.name + "(Clone)";

			Transform rootTransform = root.m_Transform;
			if (keepWorld)
			{
				Transform sourceTransform = source.m_Transform;
				rootTransform.position = sourceTransform.position;
				rootTransform.rotation = sourceTransform.rotation;
				rootTransform.localScale = sourceTransform.lossyScale;
			}
			if (parent != null)
			{
				rootTransform.SetParent(parent, keepWorld);
			}
			if (source.m_ActiveSelf)
			{
				root.SetActive(true);
			}
			return root;
		}

		private static GameObject BuildStructure(GameObject source, bool isRoot, Dictionary<object, object> map,
			List<KeyValuePair<Component, Component>> components, List<KeyValuePair<Transform, Transform>> transforms)
		{
			// The root starts inactive so that nothing wakes before the whole clone is filled in.
			GameObject clone = new GameObject(source.name, source.m_Transform is RectTransform, !isRoot && source.m_ActiveSelf);
			clone.layer = source.layer;
			clone.tag = source.tag;
			map[source] = clone;
			map[source.m_Transform] = clone.m_Transform;
			transforms.Add(new KeyValuePair<Transform, Transform>(source.m_Transform, clone.m_Transform));

			foreach (Component component in source.m_Components)
			{
				if (component is Transform || component.IsDestroyed)
				{
					continue;
				}
				Component copy = GameObject.CreateComponent(component.GetType());
				clone.AttachComponent(copy);
				map[component] = copy;
				components.Add(new KeyValuePair<Component, Component>(component, copy));
			}

			foreach (Transform child in source.m_Transform.m_Children)
			{
				GameObject childSource = child.m_GameObject;
				if (childSource == null || childSource.IsDestroyed)
				{
					continue;
				}
				GameObject childClone = BuildStructure(childSource, false, map, components, transforms);
				childClone.m_Transform.DetachFromParent();
				childClone.m_Transform.AttachToParent(clone.m_Transform);
			}
			return clone;
		}

		private static void CopyTransform(Transform source, Transform target)
		{
			RectTransform sourceRect = source as RectTransform;
			RectTransform targetRect = target as RectTransform;
			if (sourceRect != null && targetRect != null)
			{
				targetRect.CopyRectFrom(sourceRect);
			}
			else
			{
				target.m_LocalPosition = source.GetLocalPosition();
			}
			target.m_LocalRotation = source.m_LocalRotation;
			target.m_LocalScale = source.m_LocalScale;
		}

		private static void CopyComponent(Component source, Component target, Dictionary<object, object> map)
		{
			Behaviour sourceBehaviour = source as Behaviour;
			if (sourceBehaviour != null)
			{
				((Behaviour)target).m_Enabled = sourceBehaviour.m_Enabled;
			}
			CopyFields(source, target, source.GetType(), map, 0);
			SerializedFields.InitializeNew(target);
		}

		private static Object CloneAsset(Object original)
		{
			Type type = original.GetType();
			Object copy = (Object)SerializedFields.CreateInstance(type);
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			map[original] = copy;
			CopyFields(original, copy, type, map, 0);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		private static void CopyFields(object source, object target, Type type, Dictionary<object, object> map, int depth)
		{
			for (Type t = type; t != null && !SerializedFields.IsCoreBase(t); t = t.BaseType)
			{
				bool engine = SerializedFields.IsEngineType(t);
				foreach (FieldInfo field in SerializedFields.DeclaredFields(t))
				{
					bool copied = engine ? SerializedFields.IsEngineStateField(field) : SerializedFields.IsSerializedField(field);
					if (copied)
					{
						field.SetValue(target, CopyValue(field.GetValue(source), map, depth, engine));
					}
				}
			}
		}

		private static object CopyValue(object value, Dictionary<object, object> map, int depth, bool engine)
		{
			if (value == null)
			{
				return null;
			}
			Object obj = value as Object;
			if ((object)obj != null)
			{
				object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			if (value is Coroutine)
			{
				return null;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || value is decimal || value is Type || value is Delegate
				|| type.IsDefined(typeof(CompilerGeneratedAttribute), false))
			{
				return value;
			}
			if (depth >= SerializedFields.MaxDepth)
			{
				return value;
			}
			if (type.IsArray)
			{
				Array array = (Array)value;
				if (array.Rank != 1)
				{
					return array.Clone();
				}
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1, engine), i);
				}
				return copy;
			}
			if (SerializedFields.IsList(type))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					copy.Add(CopyValue(item, map, depth + 1, engine));
				}
				return copy;
			}
			if (type.IsValueType)
			{
				if (!SerializedFields.NeedsDeepCopy(type) || !(SerializedFields.IsEngineType(type) || SerializedFields.IsSerializableCustomType(type)))
				{
					return value;
				}
				// `value` is a fresh box: copy its fields in place.
				CopyFields(value, value, type, map, depth + 1);
				return value;
			}
			if (SerializedFields.IsEngineType(type) || SerializedFields.IsSerializableCustomType(type))
			{
				object copy = SerializedFields.CreateInstance(type);
				CopyFields(value, copy, type, map, depth + 1);
				return copy;
			}
			if (engine)
			{
				return CopyEngineCollection(value, type, map, depth);
			}
			return value;
		}

		// Other collections held by engine classes are copied too (dictionaries entry by entry, others through their copy constructor).
		private static object CopyEngineCollection(object value, Type type, Dictionary<object, object> map, int depth)
		{
			try
			{
				IDictionary dictionary = value as IDictionary;
				if (dictionary != null)
				{
					IDictionary copy = (IDictionary)Activator.CreateInstance(type);
					foreach (DictionaryEntry entry in dictionary)
					{
						copy[CopyValue(entry.Key, map, depth + 1, true)] = CopyValue(entry.Value, map, depth + 1, true);
					}
					return copy;
				}
				if (type.IsGenericType && value is IEnumerable)
				{
					return Activator.CreateInstance(type, value);
				}
			}
			catch (MissingMethodException)
			{
			}
			catch (ArgumentException)
			{
			}
			return value;
		}
	}
}
