// A plain stand-in for the Unity engine, which can't be had here: objects, components,
// scripts and transforms, doing their plain work for the scripts of src/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// The base of all engine objects.
	/// </summary>
	public class Object {
		/// <summary>The name.</summary>
		public string name;
		/// <summary>Set once the object is destroyed.</summary>
		internal bool gone;

		/// <summary>False for null or a destroyed object.</summary>
		public static implicit operator bool(Object o) { return o != null && !o.gone; }

		/// <summary>Clones a GameObject with its children and components into the scene at that pose.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			var go = ((GameObject)original).Copy(null, map);
			go.name += "(Clone)";
			go.transform.position = position;
			go.transform.rotation = rotation;
			// Fields that referred inside the original point at the matching clones.
			foreach (var c in map.Values) {
				for (var t = c.GetType(); t != null; t = t.BaseType) {
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out var k)) f.SetValue(c, k);
					}
				}
			}
			foreach (var c in map.Values.OfType<MonoBehaviour>()) c.Call("Awake", null);
			return go;
		}

		/// <summary>Destroys the object at the end of the frame, t seconds of game time from now.</summary>
		public static void Destroy(Object obj, float t = 0) {
			if (obj != null) Host.doomed.Add((obj, Time.time + t));
		}
	}

	/// <summary>
	/// An object of the scene: a transform and its components.
	/// </summary>
	public sealed class GameObject : Object {
		/// <summary>Every object made, the prefabs' too.</summary>
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> comps = new List<Component>();
		internal bool prefab;
		bool active = true;
		/// <summary>The tag.</summary>
		public string tag = "Untagged";
		/// <summary>The transform.</summary>
		public Transform transform { get; }
		/// <summary>This object.</summary>
		public GameObject gameObject { get { return this; } }
		/// <summary>Whether the object itself is active.</summary>
		public bool activeSelf { get { return active; } }

		/// <summary>Makes a new object in the scene.</summary>
		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			comps.Add(transform);
			all.Add(this);
		}

		/// <summary>In the scene: not destroyed and not part of a prefab.</summary>
		internal bool live { get { return !gone && !transform.root.gameObject.prefab; } }
		/// <summary>In the scene and active with all its parents.</summary>
		internal bool on { get { return live && Active(); } }
		bool Active() { return active && (transform.parent == null || transform.parent.gameObject.Active()); }
		/// <summary>The active objects of the scene.</summary>
		internal static GameObject[] Scene() { return all.Where(g => g.on).ToArray(); }

		/// <summary>Activates or deactivates the object.</summary>
		public void SetActive(bool value) { active = value; }

		/// <summary>Finds an active object by name, or by a path such as "Player/GunPos".</summary>
		public static GameObject Find(string name) {
			var path = name.Split('/');
			return Scene().FirstOrDefault(g => At(g.transform, path, path.Length - 1));
		}
		static bool At(Transform t, string[] path, int i) {
			return t.gameObject.name == path[i] && (i == 0 || t.parent != null && At(t.parent, path, i - 1));
		}

		/// <summary>The active objects with that tag.</summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Scene().Where(g => g.tag == tag).ToArray(); }

		/// <summary>The first component of that type.</summary>
		public T GetComponent<T>() where T : class { return comps.OfType<T>().FirstOrDefault(); }

		/// <summary>The components of that type on this object and all below it.</summary>
		public T[] GetComponentsInChildren<T>() {
			return comps.OfType<T>().Concat(transform.kids.SelectMany(k => k.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		/// <summary>Adds a component; a script in the scene is woken.</summary>
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			comps.Add(c);
			if (live) (c as MonoBehaviour)?.Call("Awake", null);
			return c;
		}

		/// <summary>Calls the method on each script of the object.</summary>
		public void SendMessage(string methodName, object value) {
			foreach (var c in comps.OfType<MonoBehaviour>().ToArray()) c.Call(methodName, value);
		}

		/// <summary>Clones this object and all below it under parent, noting each clone in map.</summary>
		internal GameObject Copy(Transform parent, Dictionary<Object, Object> map) {
			var g = new GameObject(name) { tag = tag, active = active };
			map[this] = g;
			map[transform] = g.transform;
			g.transform.Attach(parent);
			g.transform.localPosition = transform.localPosition;
			g.transform.localRotation = transform.localRotation;
			foreach (var c in comps.Skip(1)) {
				var k = (Component)c.MemberwiseClone();
				k.gameObject = g;
				g.comps.Add(k);
				map[c] = k;
			}
			foreach (var k in transform.kids) k.gameObject.Copy(g.transform, map);
			return g;
		}

		/// <summary>Removes the object and all below it.</summary>
		internal void Kill() {
			foreach (var k in transform.kids.ToArray()) k.gameObject.Kill();
			transform.Attach(null);
			gone = true;
			foreach (var c in comps) c.gone = true;
			all.Remove(this);
		}

		/// <summary>The Rigidbody.</summary>
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		/// <summary>The Light.</summary>
		public Light light { get { return GetComponent<Light>(); } }
		/// <summary>The AudioSource.</summary>
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		/// <summary>The GUIText.</summary>
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		/// <summary>The GUITexture.</summary>
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
	}

	/// <summary>
	/// A part of a GameObject.
	/// </summary>
	public class Component : Object {
		/// <summary>The object this is on.</summary>
		public GameObject gameObject { get; internal set; }
		/// <summary>The object's transform.</summary>
		public Transform transform { get { return gameObject.transform; } }
		/// <summary>The object's tag.</summary>
		public string tag { get { return gameObject.tag; } }
		/// <summary>The first component of that type on the object.</summary>
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		/// <summary>The object's Rigidbody.</summary>
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		/// <summary>The object's AudioSource.</summary>
		public AudioSource audio { get { return gameObject.audio; } }
		/// <summary>The object's GUIText.</summary>
		public GUIText guiText { get { return gameObject.guiText; } }
		internal new object MemberwiseClone() { return base.MemberwiseClone(); }
	}

	/// <summary>
	/// A component that can be turned off.
	/// </summary>
	public class Behaviour : Component {
		/// <summary>Whether it is on.</summary>
		public bool enabled = true;
	}

	/// <summary>
	/// The base of every script: the engine calls its messages by name.
	/// </summary>
	public class MonoBehaviour : Behaviour {
		internal bool started;

		/// <summary>Runs the routine up to its first yield, then on from the frames.</summary>
		public void StartCoroutine(IEnumerator routine) {
			var r = new Routine { owner = this, body = routine };
			Host.routines.Add(r);
			r.Step();
		}

		/// <summary>Calls the named method if the script has it; what it throws is written out.</summary>
		internal void Call(string method, object arg) {
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try {
				m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				Host.Report(e.InnerException);
			}
		}
	}

	/// <summary>
	/// A running coroutine and what it waits for.
	/// </summary>
	class Routine {
		internal MonoBehaviour owner;
		internal IEnumerator body;
		object wait;
		float until;
		int frame;
		internal bool done;

		/// <summary>Whether it may go on in this frame.</summary>
		internal bool Ready() {
			return frame < Host.frame && (wait is WaitForSeconds ? Time.time >= until : !(wait is AsyncOperation a) || a.isDone);
		}

		/// <summary>Runs the routine to its next yield.</summary>
		internal void Step() {
			try {
				done = !body.MoveNext();
			} catch (Exception e) {
				Host.Report(e);
				done = true;
			}
			wait = body.Current;
			frame = Host.frame;
			if (wait is WaitForSeconds w) until = Time.time + w.seconds;
		}
	}

	/// <summary>
	/// The position and rotation of an object, relative to its parent.
	/// </summary>
	public class Transform : Component {
		internal List<Transform> kids = new List<Transform>();
		Transform parentTransform;
		/// <summary>The position relative to the parent.</summary>
		public Vector3 localPosition;
		/// <summary>The rotation relative to the parent.</summary>
		public Quaternion localRotation = Quaternion.identity;

		/// <summary>The position in the world.</summary>
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}
		/// <summary>The rotation in the world.</summary>
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		/// <summary>The rotation in the world as Euler angles in degrees.</summary>
		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}
		/// <summary>The blue axis in the world.</summary>
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		/// <summary>The green axis in the world.</summary>
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>The parent; setting it keeps the world pose, null detaches.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				var p = position;
				var r = rotation;
				Attach(value);
				position = p;
				rotation = r;
			}
		}
		/// <summary>Hangs this under p, keeping the local pose.</summary>
		internal void Attach(Transform p) {
			parentTransform?.kids.Remove(this);
			parentTransform = p;
			p?.kids.Add(this);
		}

		/// <summary>The topmost transform above this one.</summary>
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		/// <summary>Finds a child by a path of child names, inactive children too.</summary>
		public Transform Find(string name) {
			var t = this;
			foreach (var n in name.Split('/')) {
				t = t.kids.FirstOrDefault(k => k.gameObject.name == n);
				if (t == null) return null;
			}
			return t;
		}
		/// <summary>Finds a child by a path of child names.</summary>
		public Transform FindChild(string name) { return Find(name); }

		/// <summary>Turns a direction from local to world space.</summary>
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		/// <summary>Rotates by Euler angles about its own axes.</summary>
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }
		/// <summary>Moves along its own axes.</summary>
		public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }
		/// <summary>Turns the forward axis toward a point.</summary>
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}
}
