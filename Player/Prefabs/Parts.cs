// Helpers for the flight's placeholder prefabs: blank art (materials, meshes, clips, sprites), parts with renderers,
// sounds and UI elements and their press and release listeners, as a prefab file would hold them.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Host;
using UnityEngine.UI;

namespace Player.Prefabs
{
	static class Parts
	{
		/// <summary>A blank asset of that type, as the engine gives for missing art.</summary>
		public static T Blank<T>(string name) where T : Object
		{
			return (T)Loop.Asset("blank/" + name, typeof(T));
		}

		public static Material Mat(string name, string shader = "Standard")
		{
			var m = Blank<Material>(name);
			m.shader = Shader.Find(shader);
			return m;
		}

		public static AudioClip Clip(string name)
		{
			return AudioClip.Create(name, 88200, 1, 44100, false);
		}

		/// <summary>A flat quad in the local XZ plane, its vertices the corners.</summary>
		public static Mesh Quad(float halfX, float halfZ)
		{
			return new Mesh { vertices = new[] { new Vector3(-halfX, 0f, -halfZ), new Vector3(halfX, 0f, -halfZ), new Vector3(halfX, 0f, halfZ), new Vector3(-halfX, 0f, halfZ) } };
		}

		/// <summary>A box mesh of that size around the local origin.</summary>
		public static Mesh Box(Vector3 size)
		{
			var v = new Vector3[8];
			for (int i = 0; i < 8; i++)
				v[i] = new Vector3((i & 1) == 0 ? -size.x / 2 : size.x / 2, (i & 2) == 0 ? -size.y / 2 : size.y / 2, (i & 4) == 0 ? -size.z / 2 : size.z / 2);
			return new Mesh { vertices = v };
		}

		public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3))
		{
			var go = new GameObject(name);
			if (parent != null)
			{
				go.transform.SetParent(parent, false);
				go.layer = parent.gameObject.layer;
			}
			go.transform.localPosition = position;
			return go;
		}

		/// <summary>A part with a mesh and a renderer of that material.</summary>
		public static GameObject Mesh(string name, Transform parent, Vector3 position, Mesh mesh, Material material)
		{
			var go = Obj(name, parent, position);
			go.AddComponent<MeshFilter>().sharedMesh = mesh;
			go.AddComponent<MeshRenderer>().sharedMaterial = material;
			return go;
		}

		public static AudioSource Sound(string name, Transform parent, bool loop = false)
		{
			var source = Obj(name, parent).AddComponent<AudioSource>();
			source.loop = loop;
			return source;
		}

		public static RectTransform UI(string name, Transform parent, float width = 100f, float height = 100f)
		{
			var go = new GameObject(name);
			var rect = go.AddComponent<RectTransform>();
			if (parent != null) rect.SetParent(parent, false);
			rect.sizeDelta = new Vector2(width, height);
			return rect;
		}

		public static Image Img(string name, Transform parent, float width = 100f, float height = 100f)
		{
			return UI(name, parent, width, height).gameObject.AddComponent<Image>();
		}

		public static Text Txt(string name, Transform parent, string text = "")
		{
			var t = UI(name, parent, 200f, 40f).gameObject.AddComponent<Text>();
			t.text = text;
			return t;
		}

		/// <summary>Binds a method to a press on that element or to its release, as the prefab's EventTrigger does.</summary>
		public static void OnPointer(Component element, EventTriggerType id, MonoBehaviour target, string method)
		{
			var trigger = element.GetComponent<EventTrigger>();
			if (trigger == null) trigger = element.gameObject.AddComponent<EventTrigger>();
			var entry = new EventTrigger.Entry { eventID = id };
			entry.callback.AddPersistentListener(target, method);
			trigger.triggers.Add(entry);
		}

		public static T[] Many<T>(int count, System.Func<int, T> make)
		{
			var items = new T[count];
			for (int i = 0; i < count; i++) items[i] = make(i);
			return items;
		}

		public static AnimationCurve Curve(params float[] timeValue)
		{
			var keys = new Keyframe[timeValue.Length / 2];
			for (int i = 0; i < keys.Length; i++) keys[i] = new Keyframe(timeValue[2 * i], timeValue[2 * i + 1]);
			// Straight segments between the keys: each key's tangents follow its neighbours.
			for (int i = 0; i < keys.Length; i++)
			{
				float inT = i > 0 ? (keys[i].value - keys[i - 1].value) / (keys[i].time - keys[i - 1].time) : 0f;
				float outT = i < keys.Length - 1 ? (keys[i + 1].value - keys[i].value) / (keys[i + 1].time - keys[i].time) : 0f;
				keys[i] = new Keyframe(keys[i].time, keys[i].value, i > 0 ? inT : outT, i < keys.Length - 1 ? outT : inT);
			}
			return new AnimationCurve(keys);
		}
	}
}
