// Stand-in for the Unity engine: the player loop that the host (the Player, or a test) drives.
// It calls the scripts' messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy),
// runs coroutines and Invoke, destroys at the end of the frame and loads the scenes that the host registered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Host
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class NotCopiedAttribute : Attribute { }

	public interface IWaitable { bool Done { get; } }

	public class Invocation
	{
		public string methodName;
		public float at, repeat;
	}

	public static class Loop
	{
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<GameObject> deferred = new List<GameObject>();
		static int deferDepth, assetDepth;
		static string pendingScene;
		static AsyncOperation pendingOperation;
		static float fixedAccumulator;

		/// <summary>Prints the Debug lines and the scene loads; tests may replace it.</summary>
		public static Action<string> Log = Console.WriteLine;
		/// <summary>Gives a non-text asset (a prefab, sprite, clip...) for a Resources path or a bundle's asset name, or null.</summary>
		public static Func<string, Type, Object> AssetProvider;
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static bool QuitRequested;
		public static string LoadedScene = "";
		internal static string PressedGuiLabel;

		/// <summary>Presses the OnGUI button with that label in the next frame.</summary>
		public static void PressGui(string label) { PressedGuiLabel = label; }

		public static bool BuildingAssets { get { return assetDepth > 0; } }

		/// <summary>An asset by path or name: from the host's provider, else a blank placeholder of that type named after the path's last part.</summary>
		public static Object Asset(string path, Type type)
		{
			var asset = AssetProvider == null ? null : AssetProvider(path, type);
			if (asset != null || type == typeof(Object)) return asset;
			var name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(GameObject)) using (Assets()) return new GameObject(name);
			asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		/// <summary>Objects made inside this scope are assets (prefabs): not in the scene, never run.</summary>
		public static IDisposable Assets() { assetDepth++; return new Scope(() => assetDepth--); }

		/// <summary>Awake and OnEnable of what is made inside this scope wait for its end, as in a scene load.</summary>
		public static IDisposable Defer()
		{
			deferDepth++;
			return new Scope(() =>
			{
				if (--deferDepth > 0) return;
				var list = deferred.ToArray();
				deferred.Clear();
				foreach (var go in list) Refresh(go);
			});
		}

		sealed class Scope : IDisposable
		{
			readonly Action end;
			public Scope(Action end) { this.end = end; }
			public void Dispose() { end(); }
		}

		/// <summary>Resets the engine's state: every object is gone, time starts again. For tests.</summary>
		public static void Reset()
		{
			foreach (var go in GameObject.all.ToArray())
			{
				go.destroyed = true;
				foreach (var c in go.components) c.destroyed = true;
			}
			GameObject.all.Clear();
			behaviours.Clear(); toDestroy.Clear(); deferred.Clear();
			pendingScene = null; pendingOperation = null; fixedAccumulator = 0f;
			deferDepth = assetDepth = 0;
			Exceptions.Clear(); QuitRequested = false; LoadedScene = "";
			Time.Reset();
			Input.Reset();
			EventSystems.Pointers.Reset();
			PlayerPrefs.Reload();
		}

		public static void LoadScene(string name)
		{
			foreach (var go in GameObject.all.ToArray())
				if (go.inScene && go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
			LoadedScene = name;
			Time.timeSinceLevelLoad = 0f;
			Action builder;
			if (scenes.TryGetValue(name, out builder))
			{
				Log("Scene loaded: " + name);
				using (Defer()) builder();
			}
			else Log("Scene " + name + " has no builder: it loads empty.");
			// OnLevelWasLoaded always gets 0 here, unlike Unity, which passes the loaded scene's
			// build index. It reaches every active and enabled script that is not destroyed,
			// including those kept by DontDestroyOnLoad and those the builder just made.
			foreach (var mb in behaviours.ToArray())
				if (!mb.destroyed && mb.isActiveAndEnabled) Call(mb, "OnLevelWasLoaded", 0);
		}

		internal static void RequestScene(string name, AsyncOperation operation)
		{
			Log("Scene requested: " + name);
			pendingScene = name;
			pendingOperation = operation;
		}

		/// <summary>Runs the loop for that much game time, in frames of 1/60 s (stops early on Application.Quit).</summary>
		public static void Run(float seconds)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds * 60f));
			for (int i = 0; i < frames && !QuitRequested; i++) Frame(1f / 60f);
		}

		/// <summary>One frame of dt real seconds.</summary>
		public static void Frame(float dt)
		{
			Time.BeginFrame(dt);
			StartPending();
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				foreach (var mb in Running()) Call(mb, "FixedUpdate", null);
				Guard(() => Physics.Simulate(Time.fixedDeltaTime));
				Time.inFixedStep = false;
			}
			StartPending();
			EventSystems.Pointers.Dispatch();
			foreach (var mb in Running()) Call(mb, "Update", null);
			foreach (var mb in behaviours.ToArray()) if (!mb.destroyed) RunInvokes(mb);
			ResumeCoroutines();
			foreach (var mb in Running()) Call(mb, "LateUpdate", null);
			GUI.Shown.Clear();
			// OnGUI runs once per frame here for each running script, unlike Unity, which calls it
			// several times a frame, once for each GUI event such as layout and repaint.
			foreach (var mb in Running())
			{
				GUI.drawing = mb;
				Call(mb, "OnGUI", null);
			}
			PressedGuiLabel = null;
			EndFrame();
			Input.EndFrame();
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			return behaviours.ToArray().Where(mb => !mb.destroyed && mb.started && mb.isActiveAndEnabled);
		}

		static void StartPending()
		{
			foreach (var mb in behaviours.ToArray())
				if (!mb.destroyed && !mb.started && mb.isActiveAndEnabled)
				{
					mb.started = true;
					Call(mb, "Start", null);
				}
		}

		static void RunInvokes(MonoBehaviour mb)
		{
			foreach (var inv in mb.invocations.ToArray())
			{
				if (Time.time < inv.at || mb.destroyed) continue;
				if (inv.repeat > 0f) inv.at += inv.repeat; else mb.invocations.Remove(inv);
				Call(mb, inv.methodName, null);
			}
		}

		static void ResumeCoroutines()
		{
			foreach (var mb in behaviours.ToArray())
			{
				if (mb.destroyed || mb.coroutines.Count == 0) continue;
				foreach (var co in mb.coroutines.ToArray())
				{
					if (co.done || co.Waiting() || mb.destroyed) continue;
					Guard(co.Step);
				}
				mb.coroutines.RemoveAll(c => c.done);
			}
		}

		static void EndFrame()
		{
			foreach (var d in toDestroy.ToArray())
				if (d.Value <= Time.time) { toDestroy.Remove(d); DestroyNow(d.Key); }
			if (pendingOperation != null && pendingOperation.progressField < 0.9f)
			{
				pendingOperation.progressField += 0.3f;
				return;
			}
			if (pendingScene != null)
			{
				var name = pendingScene; var op = pendingOperation;
				pendingScene = null; pendingOperation = null;
				LoadScene(name);
				if (op != null) op.done = true;
			}
		}

		internal static void ScheduleDestroy(Object obj, float t) { toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			var go = obj as GameObject;
			var c = obj as Component;
			if (c is Transform) go = c.gameObject;
			if (go != null)
			{
				foreach (var t in go.transform.SelfAndDescendants().Reverse().ToArray())
				{
					foreach (var comp in t.gameObject.components.ToArray()) DestroyComponent(comp);
					t.gameObject.destroyed = true;
					GameObject.all.Remove(t.gameObject);
				}
				if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
				return;
			}
			if (c != null) { DestroyComponent(c); c.gameObject.components.Remove(c); return; }
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable", null); }
				if (mb.awoken) Call(mb, "OnDestroy", null);
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		internal static void Added(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null || !c.gameObject.inScene) return;
			behaviours.Add(mb);
			if (deferDepth > 0) { deferred.Add(c.gameObject); return; }
			RefreshOne(mb);
		}

		internal static void Activate(GameObject go)
		{
			if (!go.inScene) return;
			foreach (var t in go.transform.SelfAndDescendants())
				foreach (var c in t.gameObject.components)
					if (c is MonoBehaviour mb && !c.destroyed && !behaviours.Contains(mb)) behaviours.Add(mb);
			if (deferDepth > 0) { deferred.Add(go); return; }
			Refresh(go);
		}

		internal static void Deactivated(GameObject go) { Refresh(go); }
		internal static void EnabledChanged(MonoBehaviour mb, bool value) { if (mb.gameObject.inScene && deferDepth == 0) RefreshOne(mb); }

		static void Refresh(GameObject go)
		{
			if (go.destroyed) return;
			foreach (var t in go.transform.SelfAndDescendants().ToArray())
				foreach (var c in t.gameObject.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed) RefreshOne(mb);
		}

		static void RefreshOne(MonoBehaviour mb)
		{
			var go = mb.gameObject;
			if (!go.inScene) return;
			bool active = go.activeInHierarchy;
			if (active && !mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
			if (mb.destroyed) return;
			bool on = active && mb.enabled;
			if (on && !mb.enabledCalled) { mb.enabledCalled = true; Call(mb, "OnEnable", null); }
			else if (!on && mb.enabledCalled)
			{
				mb.enabledCalled = false;
				Call(mb, "OnDisable", null);
			}
			if (!active) mb.coroutines.Clear();
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			methods[key] = m;
			return m;
		}

		/// <summary>Calls a message on a script as the engine does; an exception is logged and kept, and the loop goes on.</summary>
		public static bool Call(MonoBehaviour mb, string name, object arg)
		{
			var m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			try
			{
				var ps = m.GetParameters();
				var result = m.Invoke(mb, ps.Length == 0 ? null : new[] { Argument(arg, ps[0].ParameterType) });
				// Any message that returns an IEnumerator starts as a coroutine here, whatever its
				// name, Update and FixedUpdate included, unlike Unity, where Update, LateUpdate
				// and FixedUpdate cannot be coroutines.
				if (result is IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException) { Report(e); }
			return true;
		}

		// A typed command's text argument becomes the parameter's type, as a UI event's inspector value would.
		static object Argument(object arg, Type type)
		{
			if (arg == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (arg is string text && type != typeof(string) && type != typeof(object))
				return type.IsEnum ? Enum.Parse(type, text, true) : Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
			return arg;
		}

		static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Report(e); }
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Log("Exception: " + e);
		}
	}
}
