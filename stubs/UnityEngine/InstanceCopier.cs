// Stand-in for the Unity engine (3.x API): the copy that Object.Instantiate makes (engine internal).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Copies objects as the engine does through its serializer: each component is a new instance
	/// (constructor and field initializers run) that receives only the saved fields of the original.
	/// Saved are the public fields and those marked [SerializeField] (not static, readonly or
	/// [NonSerialized]) of a saved type: primitives, enums, strings, structs, engine objects, arrays
	/// and List&lt;T&gt; of those, and [Serializable] classes, copied by value as their declared type.
	/// References to objects of the copied hierarchy point at the copies; others are kept.
	/// </summary>
	internal static class InstanceCopier
	{
		/// <summary>
		/// The engine's limit on nested [Serializable] classes.
		/// </summary>
		private const int mMaxDepth = 7;

		internal static Object Copy(Object original)
		{
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : original as GameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (source == null)
			{
				Object asset = (Object)New(original.GetType());
				CopyFields(original, asset, original.GetType(), map, 0);
				asset.name = original.name + "(Clone)";
				return asset;
			}

			// Build the copy with awakes held back, so every field is in place before any Awake.
			EngineHost.mHoldAwake++;
			List<Component> originals = new List<Component>();
			GameObject root = CopyObject(source, null, map, originals);
			foreach (Component c in originals)
			{
				CopyFields(c, map[c], c.GetType(), map, 0);
			}
			root.name = source.name + "(Clone)";
			root.transform.position = source.transform.position;
			root.transform.rotation = source.transform.rotation;
			EngineHost.mHoldAwake--;
			foreach (Component c in originals)
			{
				MonoBehaviour mb = map[c] as MonoBehaviour;
				if (mb != null)
				{
					mb.TryAwake();
				}
			}
			return component != null ? (Object)map[component] : root;
		}

		/// <summary>
		/// Makes the GameObject and its children with empty components of the same types.
		/// </summary>
		private static GameObject CopyObject(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> originals)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.Reparent(parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.mComponents)
			{
				if (c is Transform)
				{
					continue;
				}
				Component n = (Component)New(c.GetType());
				copy.Attach(n);
				Behaviour b = c as Behaviour;
				if (b != null)
				{
					((Behaviour)n).SetEnabledRaw(b.enabled);
				}
				map[c] = n;
				originals.Add(c);
			}
			foreach (Transform child in source.transform.mChildren)
			{
				CopyObject(child.gameObject, copy.transform, map, originals);
			}
			return copy;
		}

		/// <summary>
		/// A new instance through the parameterless constructor, or a blank one when there is none.
		/// </summary>
		private static object New(Type type)
		{
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				return Activator.CreateInstance(type, true);
			}
			return RuntimeHelpers.GetUninitializedObject(type);
		}

		private static void CopyFields(object source, object target, Type type, Dictionary<object, object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && IsSaved(f.FieldType))
					{
						f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map, depth));
					}
				}
			}
		}

		private static object CopyValue(object value, Type type, Dictionary<object, object> map, int depth)
		{
			if (value == null || value is string || type.IsValueType)
			{
				return value;
			}
			if (value is Object)
			{
				object copy;
				return map.TryGetValue(value, out copy) ? copy : value;
			}
			if (type.IsArray)
			{
				Array array = (Array)value;
				Type element = type.GetElementType();
				Array copy = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), element, map, depth), i);
				}
				return copy;
			}
			if (value is IList)
			{
				Type element = type.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					copy.Add(CopyValue(item, element, map, depth));
				}
				return copy;
			}
			if (depth >= mMaxDepth)
			{
				return null;
			}
			object instance = New(type);
			CopyFields(value, instance, type, map, depth + 1);
			return instance;
		}

		/// <summary>
		/// Whether the engine saves a field of this type.
		/// </summary>
		private static bool IsSaved(Type type)
		{
			if (type.IsArray)
			{
				return type.GetArrayRank() == 1 && IsSavedElement(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSavedElement(type.GetGenericArguments()[0]);
			}
			if (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
			{
				return true;
			}
			return type.IsClass && !type.IsAbstract && !type.IsGenericType
				&& type.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Delegate).IsAssignableFrom(type)
				&& (type.Namespace == null || !type.Namespace.StartsWith("System"));
		}

		private static bool IsSavedElement(Type type)
		{
			return !type.IsArray && !(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) && IsSaved(type);
		}
	}
}
