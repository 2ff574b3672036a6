// Stand-in for the Unity engine: Object, the base of every engine object (identity, destroy, clone, find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		readonly int instanceId = nextId++;
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
		public override int GetHashCode() { return instanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Host.Loop.ScheduleDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Host.Loop.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keptOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = Instantiate(original);
			var t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return copy;
		}
		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null) return Clone.CopyAsset(original);
			var copy = Clone.CopyHierarchy(go);
			if (original is GameObject) return copy;
			int index = go.components.IndexOf((Component)original);
			return copy.components[index];
		}

		public static Object FindObjectOfType(Type type) { return Find(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var all = Find(type);
			var typed = Array.CreateInstance(type, all.Count);
			for (int i = 0; i < all.Count; i++) typed.SetValue(all[i], i);
			return (Object[])typed;
		}

		static List<Object> Find(Type type)
		{
			var found = new List<Object>();
			foreach (var go in GameObject.all)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				foreach (var c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
			}
			return found;
		}
	}

	// Copies a hierarchy as Instantiate does: serialized fields are copied, references inside the copy point at the copies.
	static class Clone
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object CopyAsset(Object original)
		{
			var copy = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, copy, new Dictionary<Object, Object>());
			copy.name = original.name + "(Clone)";
			return copy;
		}

		internal static GameObject CopyHierarchy(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy;
			using (Host.Loop.Defer())
			{
				copy = CopyObject(original, null, map, pairs);
				copy.name = original.name + "(Clone)";
				foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
				copy.Register();
			}
			return copy;
		}

		static GameObject CopyObject(GameObject original, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(original.name, original.transform.GetType(), false);
			map[original] = go;
			map[original.transform] = go.transform;
			go.activeSelfField = original.activeSelf;
			go.layer = original.layer;
			go.tag = original.tag;
			go.transform.CopyLocal(original.transform);
			if (parent != null) go.transform.parentField = parent;
			if (parent != null) parent.children.Add(go.transform);
			pairs.Add(new KeyValuePair<Component, Component>(original.transform, go.transform));
			foreach (var c in original.components)
			{
				if (c is Transform || c.destroyed) continue;
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.gameObjectField = go;
				go.components.Add(cc);
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (var child in original.transform.children.ToArray())
				if (!child.destroyed) CopyObject(child.gameObject, go.transform, map, pairs);
			return go;
		}

		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields)) return fields;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					bool engine = t.Assembly == typeof(Object).Assembly;
					if (engine ? f.IsDefined(typeof(Host.NotCopiedAttribute)) : !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
					list.Add(f);
				}
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (var f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			var o = v as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			var type = v.GetType();
			if (type.IsPrimitive || type.IsEnum || v is string || v is Delegate) return v;
			if (v is Array a)
			{
				var na = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(type);
				foreach (var e in (IList)v) nl.Add(CopyValue(e, map));
				return nl;
			}
			if (type.IsValueType || type.IsSerializable)
			{
				if (type.IsValueType && type.Assembly == typeof(Object).Assembly) return v;
				var copy = type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true);
				if (copy == null) return v;
				// Inside a [Serializable] class every instance field is copied, private ones
				// included, unless it is marked NonSerialized; Unity's serializer copies only
				// public fields and those with [SerializeField].
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsNotSerialized) f.SetValue(copy, CopyValue(f.GetValue(v), map));
				return copy;
			}
			// Any other object, such as a Dictionary or an instance of a class without
			// [Serializable], is shared between the original and the copy; Unity does not
			// serialize such fields, so its clone keeps what its own constructor and field
			// initializers gave.
			return v;
		}
	}
}
