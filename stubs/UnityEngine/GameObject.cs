// Stand-in for the Unity engine: GameObject, with its components, activation, tags, layers and lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool keptOnLoad;
		internal bool isAsset;
		internal bool registered;
		Transform transformField;

		/// <summary>
		/// Any int is kept here; Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, typeof(Transform), true) { }
		internal GameObject(string name, Type transformType, bool register)
		{
			this.name = name;
			isAsset = Host.Loop.BuildingAssets;
			transformField = (Transform)Activator.CreateInstance(transformType, true);
			transformField.gameObjectField = this;
			components.Add(transformField);
			if (register) Register();
		}

		internal void Register()
		{
			foreach (var t in transformField.SelfAndDescendants())
			{
				t.gameObject.isAsset = isAsset;
				if (!t.gameObject.registered) { t.gameObject.registered = true; all.Add(t.gameObject); }
			}
			Host.Loop.Activate(this);
		}

		public Transform transform { get { return transformField; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && !isAsset && activeSelfField && (transformField.parentField == null || transformField.parentField.gameObject.activeInHierarchy); }
		}
		internal bool inScene { get { return !isAsset && registered && !destroyed; } }

		public void SetActive(bool value)
		{
			if (value == activeSelfField) return;
			if (value) { activeSelfField = true; Host.Loop.Activate(this); }
			else { activeSelfField = false; Host.Loop.Deactivated(this); }
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (!type.IsInstanceOfType(transformField)) ReplaceTransform(type);
				return transformField;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectField = this;
			components.Add(c);
			Host.Loop.Added(c);
			return c;
		}

		// Adding a RectTransform to an object replaces its plain Transform, as the engine does.
		void ReplaceTransform(Type type)
		{
			var old = transformField;
			var t = (Transform)Activator.CreateInstance(type, true);
			t.gameObjectField = this;
			t.CopyLocal(old);
			t.parentField = old.parentField;
			if (old.parentField != null) old.parentField.children[old.parentField.children.IndexOf(old)] = t;
			foreach (var c in old.children) { t.children.Add(c); c.parentField = t; }
			components[components.IndexOf(old)] = t;
			transformField = t;
			old.destroyed = true;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return transformField.SelfAndDescendants()
				.Where(t => includeInactive || t.gameObject.activeSelfOrAsset)
				.SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
		}
		/// <summary>
		/// Inactive objects are searched too, where Unity returns only components on active
		/// objects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (var t = transformField; t != null; t = t.parentField)
			{
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
		// Inactive children are skipped, as the engine does for objects in the scene; a prefab's children are all searched.
		bool activeSelfOrAsset { get { return isAsset ? activeSelfField : activeInHierarchy; } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed) received |= Host.Loop.Call(mb, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// A path ("A/B") matches at any depth; a leading '/' ties its first name to a root object.
		public static GameObject Find(string name)
		{
			if (!name.Contains("/")) return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
			var parts = name.TrimStart('/').Split('/');
			return all.FirstOrDefault(g => g.activeInHierarchy && Matches(g.transform, parts, name.StartsWith("/")));
		}

		static bool Matches(Transform t, string[] parts, bool fromRoot)
		{
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parentField)
				if (t == null || t.name != parts[i]) return false;
			return !fromRoot || t == null;
		}
		/// <summary>
		/// A tag that no active object carries gives an empty array here, even one never defined,
		/// for which Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
