// Stand-in for the Unity engine's objects: Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour and the plain components the scripts in src/ touch. Written from those callers;
// the host loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Object = UnityEngine.Object;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public string name { get; set; }

		internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = !Alive(a), bn = !Alive(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => Alive(o);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && !Alive(this);
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// Returns only the name in this stub; Unity's ToString adds the object's type in brackets
		/// after the name.
		/// </summary>
		public override string ToString() => name;

		/// <summary>At the end of the frame; Destroy(null) does nothing.</summary>
		public static void Destroy(Object obj)
		{
			if (Alive(obj)) Host.ScheduleDestroy(obj);
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keptOnLoad = true;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Host.Clone(original, position, rotation, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Host.Clone(original, position, rotation, parent);

		public static T FindObjectOfType<T>() where T : Object => Host.AllComponents().OfType<T>().FirstOrDefault();
	}

	/// <summary>Host-made blank placeholders for art and sound.</summary>
	public class Sprite : Object { public Sprite() { } public Sprite(string name) { this.name = name; } }
	public class RuntimeAnimatorController : Object { public RuntimeAnimatorController() { } public RuntimeAnimatorController(string name) { this.name = name; } }
	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
		public AudioClip() { }
		public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool isAsset;
		internal bool keptOnLoad;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.Register(this);
		}
		public GameObject(string name, params Type[] types) : this(name)
		{
			foreach (Type t in types) AddComponent(t);
		}

		public GameObject gameObject => this;
		public bool activeSelf => activeSelfField;
		public bool activeInHierarchy => !destroyed && !isAsset && activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			bool was = activeInHierarchy;
			activeSelfField = value;
			if (was != activeInHierarchy) Host.ActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			if (c is RectTransform rt)
			{
				// As in Unity, a RectTransform takes the place of the object's Transform.
				rt.TakePlaceOf(transform);
				components.Remove(transform);
				transform = rt;
			}
			components.Add(c);
			if (activeInHierarchy) Host.Wake(c);
			return c;
		}

		public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && Alive(c));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && Alive(c));
		public T[] GetComponents<T>() => components.Where(c => c is T && Alive(c)).Cast<T>().ToArray();
		/// <summary>
		/// This stub includes components on inactive child objects, unlike Unity, whose
		/// GetComponentsInChildren without an argument leaves out inactive GameObjects.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> all = new List<T>(GetComponents<T>());
			foreach (Transform ch in transform.children) all.AddRange(ch.gameObject.GetComponentsInChildren<T>());
			return all.ToArray();
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null);
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && Alive(mb)) Host.CallMessage(mb, methodName, value);
		}

		/// <summary>"/A/B" starts at an active root; later segments are children by name, active or not.</summary>
		public static GameObject Find(string path)
		{
			if (path == null) return null;
			bool rooted = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			IEnumerable<GameObject> starts = Host.SceneObjects().Where(g => g.activeInHierarchy && g.name == parts[0] && (!rooted || g.transform.parent == null));
			foreach (GameObject s in starts)
			{
				Transform t = s.transform;
				for (int i = 1; i < parts.Length && t != null; i++) t = t.FindChild(parts[i]);
				if (t != null) return t.gameObject;
			}
			return null;
		}
		/// <summary>
		/// This stub returns null for any tag that no active object carries, unlike Unity, which
		/// throws when the tag is not defined in the project's tag list.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Host.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get => go; internal set => go = value; }
		public Transform transform => go.transform;
		public new string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public void SendMessage(string methodName) => go.SendMessage(methodName, null);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;
		public bool enabled
		{
			get => enabledField;
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				if (this is MonoBehaviour mb && go != null && go.activeInHierarchy && mb.awoken)
					Host.CallMessage(mb, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Host.FindMethod(GetType(), methodName).Invoke(this, null));
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.stopped = true; }

		public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time);
	}

	public class Transform : Component
	{
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Quaternion localRotation { get => localRot; set => localRot = value; }
		public Vector3 localScale { get => localScl; set => localScl = value; }

		public Vector3 lossyScale => parentField == null ? localScl : Vector3.Scale(parentField.lossyScale, localScl);
		public Quaternion rotation
		{
			get => parentField == null ? localRot : parentField.rotation * localRot;
			set => localRot = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 position
		{
			get => parentField == null ? localPos : parentField.TransformPoint(localPos);
			set => localPos = parentField == null ? value : parentField.InverseTransformPoint(value);
		}
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public void Rotate(float x, float y, float z) => localRot = localRot * Quaternion.Euler(x, y, z);

		public Transform parent { get => parentField; set => SetParent(value, true); }
		public Transform root => parentField == null ? this : parentField.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scl = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = go.activeInHierarchy;
			parentField?.children.Remove(this);
			parentField = p;
			p?.children.Add(this);
			if (p != null && p.go.isAsset) Host.MarkAsset(go);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(ps.x == 0 ? scl.x : scl.x / ps.x, ps.y == 0 ? scl.y : scl.y / ps.y, ps.z == 0 ? scl.z : scl.z / ps.z);
			}
			if (wasActive != go.activeInHierarchy) Host.ActiveChanged(go, !wasActive);
		}
		internal void TakePlaceOf(Transform old)
		{
			localPos = old.localPos;
			localRot = old.localRot;
			localScl = old.localScl;
			parentField = old.parentField;
			if (parentField != null) parentField.children[parentField.children.IndexOf(old)] = this;
			foreach (Transform ch in old.children) { ch.parentField = this; children.Add(ch); }
			old.destroyed = true;
		}
		internal Transform FindChild(string n) => children.FirstOrDefault(c => c.go.name == n && !c.go.destroyed);
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.FindChild(part);
				if (t == null) return null;
			}
			return t;
		}
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// In this stub anchoredPosition is just the local position, with anchors and pivot
		/// ignored; in Unity it is measured from the anchor reference point.
		/// </summary>
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Vector2 sizeDelta { get; set; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public Vector2 size { get; set; } = Vector2.one;
		/// <summary>
		/// In this stub the bounds are centred on the transform position and sized from size times
		/// lossyScale, ignoring rotation and the sprite; Unity takes them from the drawn sprite,
		/// its pivot and the object's rotation.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(transform.lossyScale, new Vector3(size.x, size.y, 0));
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0));
			}
		}
	}

	public class MaterialPropertyBlock
	{
		internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string name, Color value) => colors[name] = value;
		public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.clear;
	}

	public class MeshRenderer : Renderer
	{
		Dictionary<string, Color> block = new Dictionary<string, Color>();
		public void GetPropertyBlock(MaterialPropertyBlock properties) => properties.colors = new Dictionary<string, Color>(block);
		public void SetPropertyBlock(MaterialPropertyBlock properties) => block = new Dictionary<string, Color>(properties.colors);
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public void SetBool(string name, bool value) => parameters[name] = value;
		/// <summary>For the host to read back.</summary>
		public bool GetBool(string name) => parameters.TryGetValue(name, out bool b) && b;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; internal set; }
		/// <summary>How many times Play or PlayOneShot was called: what the host can check.</summary>
		public int playCount { get; internal set; }
		public AudioClip lastOneShot { get; internal set; }
		internal float playStarted;
		/// <summary>
		/// No sound is played, and within this class only Stop clears isPlaying; in Unity it goes
		/// false by itself when a clip that does not loop ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; playCount++; playStarted = Time.time; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { playCount++; lastOneShot = c; }
	}
}
