// Stand-in for Unity's Object.Instantiate cloning; written from this project's callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// Clones a GameObject hierarchy: same names (root + "(Clone)"), active flags, layers, transforms and component order; new component
	// instances through their constructors; state fields (see SerializedFields) copied with references to objects inside the
	// hierarchy pointed at their clones, other Object references kept, plain serializable classes, arrays and lists copied deep.
	// Awake/OnEnable follow when the clone is active in the hierarchy.
	internal static class ObjectCloner
	{
		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
		{
			Component component = original as Component;
			// Any other kind of Object throws InvalidCastException here; Unity's Instantiate
			// clones it as well.
			GameObject source = component != null ? component.m_GameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = Build(source, null, map);

			// In building order (parents before children): a rect's size follows its parent's.
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (pair.Key is Transform)
				{
					CopyTransform((Transform)pair.Key, (Transform)pair.Value);
				}
				else if (pair.Key is Component)
				{
					CopyComponent((Component)pair.Key, (Component)pair.Value, map);
				}
			}
			clone.name = source.name + "(Clone)";

			Transform root = clone.m_Transform;
			if (worldPositionStays)
			{
				// As a scene root, the clone's local values are world values: give it the original's.
				root.SetLocalPosition(source.m_Transform.position);
				root.m_LocalRotation = source.m_Transform.rotation;
				root.m_LocalScale = source.m_Transform.lossyScale;
			}
			root.SetParent(parent, worldPositionStays);
			clone.SetActive(source.m_ActiveSelf);
			return component != null ? (Object)map[component] : clone;
		}

		// The GameObjects and components, in the original's order. The root starts inactive so that nothing wakes before the whole
		// clone is filled in.
		private static GameObject Build(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject clone = new GameObject(source.name, source.m_Transform is RectTransform, parent != null && source.m_ActiveSelf);
			clone.layer = source.layer;
			map[source] = clone;
			map[source.m_Transform] = clone.m_Transform;
			if (parent != null)
			{
				clone.m_Transform.DetachFromParent();
				clone.m_Transform.AttachToParent(parent);
			}
			foreach (Component component in source.m_Components)
			{
				if (!(component is Transform))
				{
					map[component] = clone.Attach(component.GetType());
				}
			}
			foreach (Transform child in source.m_Transform.m_Children)
			{
				Build(child.m_GameObject, clone.m_Transform, map);
			}
			return clone;
		}

		private static void CopyTransform(Transform source, Transform target)
		{
			RectTransform rect = target as RectTransform;
			if (rect != null)
			{
				rect.CopyRectFrom((RectTransform)source);
				rect.RememberSize();
			}
			else
			{
				target.m_LocalPosition = source.m_LocalPosition;
			}
			target.m_LocalRotation = source.m_LocalRotation;
			target.m_LocalScale = source.m_LocalScale;
		}

		private static void CopyComponent(Component source, Component target, Dictionary<object, object> map)
		{
			Behaviour behaviour = source as Behaviour;
			if (behaviour != null)
			{
				((Behaviour)target).m_Enabled = behaviour.m_Enabled;
			}
			CopyFields(source, target, map);
			SerializedFields.InitializeNew(target);
		}

		private static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			foreach (System.Reflection.FieldInfo field in SerializedFields.StateFields(source.GetType()))
			{
				field.SetValue(target, CopyValue(field.GetValue(source), map));
			}
		}

		private static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType)
			{
				return value;
			}
			Object obj = value as Object;
			if ((object)obj != null)
			{
				object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Type type = value.GetType();
			if (type.IsArray || SerializedFields.IsList(type))
			{
				IList copy = type.IsArray ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(type, value);
				for (int i = 0; i < copy.Count; i++)
				{
					copy[i] = CopyValue(copy[i], map);
				}
				return copy;
			}
			if (SerializedFields.IsPlainSerializable(type))
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}
}
