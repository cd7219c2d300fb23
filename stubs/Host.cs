// Stand-in for the Unity engine's player loop, and for its small static services (Time, Input,
// Debug, PlayerPrefs, SceneManager, Gizmos, LayerMask, yield instructions, inspector attributes).
// Host is the one static entry used by the example and the tests: Reset, Step (one frame),
// Run (N seconds), Prefab, and the input they hold down. See shared/ENGINE.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> routines = new List<Coroutine>();
		static List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		static List<Object> doomed = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int fixedIndex;
		static bool inFixed;
		internal static string sceneToLoad;
		internal static string sceneName = "";
		/// <summary>What Debug wrote, for the host to read.</summary>
		public static readonly List<string> Log = new List<string>();

		/// <summary>A new empty scene, time 0, PlayerPrefs empty, Input released.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects) g.destroyed = true;
			foreach (GameObject g in objects) foreach (Component c in g.components) c.destroyed = true;
			objects = new List<GameObject>();
			routines = new List<Coroutine>();
			invokes.Clear();
			doomed.Clear();
			DG.Tweening.DOTween.Clear();
			Time.frameCount = 0;
			Time.time = 0;
			PlayerPrefs.DeleteAll();
			Input.axes.Clear();
			Input.pressed.Clear();
			Log.Clear();
			sceneToLoad = null;
			sceneName = "";
			// Here Random is set to seed 0 on each Reset, whereas Unity seeds it differently at
			// each launch.
			Random.InitState(0);
		}

		/// <summary>Makes an object that is a prefab asset: out of the scene, its scripts not woken.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject g = new GameObject(name);
			MarkAsset(g);
			return g;
		}

		public static void SetAxis(string name, float value) => Input.axes[name] = value;
		/// <summary>The button is down during the next frame only.</summary>
		public static void PressButton(string name) => Input.pressed.Add(name);

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / Time.fixedDeltaTime);
			for (int i = 0; i < frames; i++) Step();
		}

		/// <summary>One frame: Start, the fixed step, Update, LateUpdate, then destruction and scene loads.</summary>
		public static void Step()
		{
			foreach (AudioSource a in AllComponents().OfType<AudioSource>())
				if (a.isPlaying && !a.loop && a.clip != null && Time.time >= a.playStarted + a.clip.length) a.isPlaying = false;

			MonoBehaviour[] all = Behaviours();
			foreach (MonoBehaviour mb in all) EnsureStarted(mb);

			// Each frame runs exactly one fixed step before Update, whereas Unity runs as many
			// fixed steps as real time calls for, which may be none or several in a frame.
			fixedIndex++;
			inFixed = true;
			foreach (MonoBehaviour mb in Behaviours()) Call(mb, "FixedUpdate");
			foreach (Rigidbody2D rb in AllComponents().OfType<Rigidbody2D>().ToArray())
				if (Object.Alive(rb) && rb.gameObject.activeInHierarchy) rb.Step(Time.fixedDeltaTime);
			inFixed = false;
			Resume(c => c.wait is WaitForFixedUpdate && fixedIndex >= c.resumeFixed);

			MonoBehaviour[] late = Behaviours().Where(mb => mb is IAfterInvokes).ToArray();
			foreach (MonoBehaviour mb in Behaviours()) if (!(mb is IAfterInvokes)) Call(mb, "Update");
			Resume(UpdatePhaseReady);
			RunInvokes();
			foreach (MonoBehaviour mb in late) Call(mb, "Update");

			foreach (MonoBehaviour mb in Behaviours()) Call(mb, "LateUpdate");
			RunDestroys();
			if (sceneToLoad != null) LoadPending();

			Input.pressed.Clear();
			Time.frameCount++;
			Time.time = (float)(Time.frameCount * (double)Time.fixedDeltaTime);
		}

		// ---- objects ----

		internal static void Register(GameObject g) => objects.Add(g);
		internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !g.isAsset).ToArray();
		internal static IEnumerable<Component> AllComponents() => SceneObjects().SelectMany(g => g.components).Where(c => !c.destroyed).ToArray();
		internal static Scene ActiveScene() => new Scene(sceneName, objects.Where(g => !g.destroyed && !g.isAsset && g.transform.parent == null).ToArray());
		static MonoBehaviour[] Behaviours() => AllComponents().OfType<MonoBehaviour>().ToArray();

		internal static void MarkAsset(GameObject g)
		{
			g.isAsset = true;
			foreach (Transform ch in g.transform.children) MarkAsset(ch.gameObject);
		}

		internal static void Wake(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.awoken) return;
			mb.awoken = true;
			CallMessage(mb, "Awake", null);
			if (mb.enabled && Object.Alive(mb)) CallMessage(mb, "OnEnable", null);
		}

		/// <summary>Runs Awake/OnEnable or OnDisable down the part of the tree whose activity changed.</summary>
		internal static void ActiveChanged(GameObject g, bool nowActive)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.destroyed) continue;
				if (nowActive)
				{
					if (!mb.awoken) Wake(mb);
					else if (mb.enabled) CallMessage(mb, "OnEnable", null);
				}
				else
				{
					if (mb.awoken && mb.enabled) CallMessage(mb, "OnDisable", null);
					foreach (Coroutine r in mb.coroutines) r.stopped = true;
				}
			}
			foreach (Transform ch in g.transform.children.ToArray())
				if (ch.gameObject.activeSelf) ActiveChanged(ch.gameObject, nowActive);
		}

		static void EnsureStarted(MonoBehaviour mb)
		{
			if (mb.started || !mb.awoken || !mb.enabled || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			mb.started = true;
			CallMessage(mb, "Start", null);
		}

		static void Call(MonoBehaviour mb, string message)
		{
			if (mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) return;
			EnsureStarted(mb);
			CallMessage(mb, message, null);
		}

		internal static MethodInfo FindMethod(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
			for (Type k = t; k != null && m == null; k = k.BaseType)
				m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(t, name)] = m;
		}

		/// <summary>Calls a message on one behaviour, as Unity does: private methods too, an IEnumerator one as a coroutine.</summary>
		internal static void CallMessage(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return;
			object result;
			try
			{
				result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				// An exception from a message is rethrown and ends this Step there, unlike Unity,
				// which logs it and goes on with the other scripts and the rest of the frame.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is IEnumerator routine) StartCoroutine(mb, routine);
		}

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			// On an inactive object the coroutine is marked done and never runs, with no message,
			// whereas Unity reports an error.
			if (!owner.gameObject.activeInHierarchy) { c.done = true; return c; }
			owner.coroutines.Add(c);
			routines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			c.wait = null;
			while (!c.stopped && Object.Alive(c.owner))
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch { Finish(c); throw; }
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) break;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				if (y is Coroutine child && child.done) continue;
				c.wait = y;
				c.waitFrame = Time.frameCount;
				c.waitTime = Time.time;
				c.resumeFixed = inFixed ? fixedIndex : fixedIndex + 1;
				return;
			}
			Finish(c);
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			c.owner.coroutines.Remove(c);
			routines.Remove(c);
		}

		static bool UpdatePhaseReady(Coroutine c)
		{
			if (c.waitFrame >= Time.frameCount) return false;
			switch (c.wait)
			{
				case WaitForFixedUpdate _: return false;
				case WaitForSeconds s: return Time.time >= c.waitTime + s.seconds - 1e-4f;
				case Coroutine child: return child.done;
				default: return true;
			}
		}

		static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done) continue;
				if (c.stopped || !Object.Alive(c.owner) || !c.owner.gameObject.activeInHierarchy) { Finish(c); continue; }
				if (ready(c)) Advance(c);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, Time.time + delay));

		static void RunInvokes()
		{
			var due = invokes.Where(i => i.due <= Time.time + 1e-4f).ToList();
			foreach (var i in due)
			{
				invokes.Remove(i);
				if (Object.Alive(i.owner)) CallMessage(i.owner, i.method, null);
			}
		}

		// ---- destruction and scenes ----

		internal static void ScheduleDestroy(Object o) => doomed.Add(o);

		static void RunDestroys()
		{
			List<Object> due = doomed;
			doomed = new List<Object>();
			foreach (Object d in due)
			{
				if (!Object.Alive(d)) continue;
				if (d is GameObject g) DestroyTree(g, true);
				else if (d is Component c && !(c is Transform)) DestroyComponent(c);
				else d.destroyed = true;
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb && mb.awoken)
			{
				if (mb.enabled && mb.gameObject.activeInHierarchy) CallMessage(mb, "OnDisable", null);
				CallMessage(mb, "OnDestroy", null);
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
			if (c is MonoBehaviour m) foreach (Coroutine r in m.coroutines) r.stopped = true;
			invokes.RemoveAll(i => ReferenceEquals(i.owner, c));
		}

		static void DestroyTree(GameObject g, bool detach)
		{
			foreach (Component c in g.components.ToArray())
				if (!(c is Transform)) DestroyComponent(c);
			foreach (Transform ch in g.transform.children.ToArray()) DestroyTree(ch.gameObject, false);
			if (detach && g.transform.parentField != null) g.transform.parentField.children.Remove(g.transform);
			g.transform.destroyed = true;
			g.destroyed = true;
			objects.Remove(g);
		}

		static void LoadPending()
		{
			foreach (GameObject g in objects.Where(o => !o.destroyed && !o.isAsset && o.transform.parent == null && !o.keptOnLoad).ToArray())
				DestroyTree(g, true);
			sceneName = sceneToLoad;
			sceneToLoad = null;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(src, map);
			root.name = src.name + "(Clone)";
			foreach (var pair in map.ToArray())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			if (parent != null)
			{
				root.transform.parentField = parent;
				parent.children.Add(root.transform);
				if (parent.gameObject.isAsset) MarkAsset(root);
			}
			root.transform.position = position;
			root.transform.rotation = rotation;
			if (root.activeInHierarchy) WakeTree(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			g.activeSelfField = src.activeSelfField;
			if (src.transform is RectTransform r) ((RectTransform)g.AddComponent(typeof(RectTransform))).sizeDelta = r.sizeDelta;
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = g;
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform ch in src.transform.children)
			{
				GameObject cg = CopyTree(ch.gameObject, map);
				cg.transform.parentField = g.transform;
				g.transform.children.Add(cg.transform);
			}
			return g;
		}

		static void WakeTree(GameObject g)
		{
			foreach (Component c in g.components.ToArray()) if (Object.Alive(c)) Wake(c);
			foreach (Transform ch in g.transform.children.ToArray()) if (ch.gameObject.activeSelf) WakeTree(ch.gameObject);
		}

		static readonly Assembly engine = typeof(Object).Assembly;

		/// <summary>Copies what Unity serializes (the engine's own state; a script's public or [SerializeField] fields),
		/// pointing references inside the copied hierarchy at the copy.</summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool copy = t.Assembly == engine || (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))));
					if (copy && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			if (from is Behaviour fb) ((Behaviour)to).enabledField = fb.enabledField;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case Object o: return map.TryGetValue(o, out Object m) ? m : o;
				case Array a:
					Array na = (Array)a.Clone();
					for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
					return na;
				case IList l when v.GetType().IsGenericType:
					IList nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in l) nl.Add(Remap(e, map));
					return nl;
				// Unity does not serialize dictionaries, so its clone would not carry these
				// entries; here the clone gets a new dictionary holding the same entries.
				case IDictionary d:
					return Activator.CreateInstance(v.GetType(), d);
				// Any other value, including an object of a plain class, is assigned as it is, so
				// the clone shares it with the original; Unity gives the clone its own copy of a
				// [Serializable] class field.
				default: return v;
			}
		}
	}

	/// <summary>Marks a behaviour whose Update runs after the Invoke calls (DOTween's own update).</summary>
	internal interface IAfterInvokes { }

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame, resumeFixed;
		internal float waitTime;
		internal bool stopped, done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}
	}
	public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => !predicate();
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// deltaTime is a fixed 0.02 s, equal to fixedDeltaTime, and Step advances time by that
		/// much each frame, whereas Unity measures the real time between frames.
		/// </summary>
		public static float deltaTime => 0.02f;
		public static float fixedDeltaTime => 0.02f;
		public static int frameCount { get; internal set; }
	}

	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<string> pressed = new HashSet<string>();
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
		public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
	}

	public static class Debug
	{
		/// <summary>
		/// Messages go into Host.Log only, while Unity writes them to its console and log file.
		/// </summary>
		public static void Log(object message) => Host.Log.Add(message?.ToString());
		public static void LogError(object message) => Host.Log.Add("Error: " + message);
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
		/// <summary>
		/// Save does nothing, and the values live only in memory until Reset clears them, unlike
		/// Unity, which writes them to disk so that they outlast the program.
		/// </summary>
		public static void Save() { }
	}

	public static class LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
		/// <summary>Every other name gets its own number from 8 up, fixed for the run.</summary>
		public static int NameToLayer(string layerName)
		{
			// An unknown name gets the next number from 8 up: the first gives 8 + 5 - 5 = 8 and
			// the next 8 + 6 - 5 = 9, whereas Unity returns -1 for a name with no layer.
			if (!layers.TryGetValue(layerName, out int n)) layers[layerName] = n = 8 + layers.Count - 5;
			return n;
		}
	}

	/// <summary>Editor drawing: nothing to draw here.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public abstract class PropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
}

namespace UnityEngine.SceneManagement
{
	using System.Linq;

	public struct Scene
	{
		readonly GameObject[] roots;
		internal Scene(string name, GameObject[] roots) { this.name = name; this.roots = roots; }
		public string name { get; }
		public GameObject[] GetRootGameObjects() => roots.ToArray();
	}

	public static class SceneManager
	{
		/// <summary>Loaded at the end of the frame: every object not kept across loads goes.</summary>
		public static void LoadScene(string sceneName) => Host.sceneToLoad = sceneName;
		/// <summary>
		/// The build index becomes the scene name as text, so 3 gives "3", whereas Unity loads the
		/// scene at that index and names it after that scene.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex) => Host.sceneToLoad = sceneBuildIndex.ToString();
		public static Scene GetActiveScene() => Host.ActiveScene();
	}
}
