// A plain stand-in for the Unity engine, which can't be had here: time, input, GUI, levels,
// sound, light and animation, and the host's entry that runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// The game's clock.
	/// </summary>
	public static class Time {
		/// <summary>Game seconds since the start.</summary>
		public static float time { get; internal set; }
		/// <summary>Game seconds of this frame: its real length times timeScale.</summary>
		public static float deltaTime { get; internal set; }
		/// <summary>How fast game time runs.</summary>
		public static float timeScale = 1;
		/// <summary>The physics step.</summary>
		public static float fixedDeltaTime = 0.02f;
		/// <summary>The longest frame.</summary>
		public static float maximumDeltaTime = 1 / 3f;
	}

	/// <summary>
	/// The screen, in pixels.
	/// </summary>
	public static class Screen {
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	/// <summary>
	/// Keys.
	/// </summary>
	public enum KeyCode { Space }

	/// <summary>
	/// The stage of a touch.
	/// </summary>
	public enum TouchPhase { Began, Moved, Stationary, Ended }

	/// <summary>
	/// A finger on the screen.
	/// </summary>
	public struct Touch {
		/// <summary>Where it is, and how far it moved since the last frame.</summary>
		public Vector2 position, deltaPosition;
		/// <summary>Its stage.</summary>
		public TouchPhase phase;
	}

	/// <summary>
	/// The input of this frame, set by the host.
	/// </summary>
	public static class Input {
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static KeyCode? key;
		internal static Touch[] list = new Touch[0];
		internal static Vector3? click;
		/// <summary>The mouse, in screen pixels from the bottom left.</summary>
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>The axis held, -1..1.</summary>
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0; }
		/// <summary>Whether the key went down this frame.</summary>
		public static bool GetKeyDown(KeyCode key) { return Input.key == key; }
		/// <summary>The touches of this frame.</summary>
		public static Touch[] touches { get { return list; } }
		public static int touchCount { get { return list.Length; } }
		public static Touch GetTouch(int index) { return list[index]; }
	}

	/// <summary>
	/// A picture; the stand-in's are blank.
	/// </summary>
	public class Texture : Object { }
	public class Texture2D : Texture { }

	/// <summary>
	/// What a GUI element shows.
	/// </summary>
	public class GUIContent { }
	public class GUIStyleState {
		/// <summary>The background picture.</summary>
		public Texture2D background;
	}
	public class GUIStyle {
		/// <summary>The looks of each state.</summary>
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
	}
	public class GUISkin {
		/// <summary>The button style.</summary>
		public GUIStyle button = new GUIStyle();
	}

	/// <summary>
	/// Immediate GUI: rects count y from the top.
	/// </summary>
	public static class GUI {
		/// <summary>The styles in use.</summary>
		public static GUISkin skin = new GUISkin();
		/// <summary>True in the frame whose click lies in the rect.</summary>
		public static bool Button(Rect position, string text) { return Input.click is Vector3 p && position.Contains(new Vector3(p.x, Screen.height - p.y, 0)); }
		public static bool Button(Rect position, Texture image) { return Button(position, ""); }
		public static bool Button(Rect position, GUIContent content) { return Button(position, ""); }
	}

	/// <summary>
	/// A text or picture on the screen.
	/// </summary>
	public class GUIElement : Behaviour {
		/// <summary>The screen rect it covers, in pixels from the bottom left; given by the scene (host's).</summary>
		public Rect screenRect;
		/// <summary>Whether the screen point lies on it.</summary>
		public bool HitTest(Vector3 screenPosition) { return screenRect.Contains(screenPosition); }
	}
	public class GUIText : GUIElement {
		/// <summary>The text shown.</summary>
		public string text;
	}
	public class GUITexture : GUIElement { }

	/// <summary>
	/// Waits game seconds in a coroutine.
	/// </summary>
	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// A level loading in the background.
	/// </summary>
	public class AsyncOperation {
		internal string level;
		/// <summary>0..1.</summary>
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	/// <summary>
	/// Levels.
	/// </summary>
	public static class Application {
		/// <summary>The level loaded last.</summary>
		public static string loadedLevelName { get; internal set; }
		/// <summary>Loads the level at the end of the frame.</summary>
		public static void LoadLevel(string name) { Host.next = name; }
		/// <summary>Loads the level over a few frames.</summary>
		public static AsyncOperation LoadLevelAsync(string levelName) {
			var op = new AsyncOperation { level = levelName };
			Host.ops.Add(op);
			return op;
		}
	}

	/// <summary>
	/// Plays animations; the stand-in keeps the triggers set.
	/// </summary>
	public class Animator : Behaviour {
		Dictionary<int, int> triggers;
		public static int StringToHash(string name) { return name.GetHashCode(); }
		/// <summary>Sets the trigger for this frame.</summary>
		public void SetTrigger(int id) { (triggers = triggers ?? new Dictionary<int, int>())[id] = Host.frame; }
		/// <summary>Whether the parameter was set in the last frame.</summary>
		public bool GetBool(int id) { return triggers != null && triggers.TryGetValue(id, out var f) && f == Host.frame; }
	}

	/// <summary>
	/// A light.
	/// </summary>
	public class Light : Behaviour {
		public float intensity = 1;
	}

	/// <summary>
	/// A sound; the stand-in's speaker writes a line naming its object.
	/// </summary>
	public class AudioSource : Behaviour {
		public void Play() { Console.WriteLine("Sound: " + gameObject.name); }
	}

	/// <summary>
	/// Messages to the console.
	/// </summary>
	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	/// <summary>
	/// Lets a script run in the editor.
	/// </summary>
	public class ExecuteInEditMode : Attribute { }

	/// <summary>
	/// A camera, seeing 60 degrees up and down.
	/// </summary>
	public class Camera : Behaviour {
		/// <summary>The camera on the object tagged MainCamera.</summary>
		public static Camera main { get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }
		/// <summary>The ray from the camera through a point of the view, 0..1 each way.</summary>
		public Ray ViewportPointToRay(Vector3 position) {
			float k = 2 * (float)Math.Tan(Math.PI / 6);
			var d = new Vector3((position.x - 0.5f) * k * Screen.width / Screen.height, (position.y - 0.5f) * k, 1);
			return new Ray(transform.position, transform.rotation * d.normalized);
		}
	}

	/// <summary>
	/// The host's own entry, not an engine member: loads a scene with the host's loader, sets
	/// the input and runs the frames.
	/// </summary>
	public static class Host {
		internal static int frame;
		internal static string next;
		internal static Action<string> loader;
		internal static List<AsyncOperation> ops = new List<AsyncOperation>();
		internal static List<(Object, float)> doomed = new List<(Object, float)>();
		internal static List<Routine> routines = new List<Routine>();

		/// <summary>Starts the game afresh in the named scene, built by sceneLoader, which also serves Application.LoadLevel.</summary>
		public static void Start(string level, Action<string> sceneLoader) {
			loader = sceneLoader;
			Time.time = 0;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			Time.maximumDeltaTime = 1 / 3f;
			Input.axes.Clear();
			Input.mousePosition = new Vector3();
			ops.Clear();
			com.microeyes.admob.AdmobManager.ads.Clear();
			Load(level);
		}

		/// <summary>Keeps the object out of the scene: no messages, no physics, not found; only its clones run.</summary>
		public static void Prefab(GameObject go) { go.prefab = true; }

		/// <summary>Holds an axis at a value until set again.</summary>
		public static void Axis(string name, float value) { Input.axes[name] = value; }
		/// <summary>The key goes down in the next frame.</summary>
		public static void Key(KeyCode key) { Input.key = key; }
		/// <summary>A touch in the next frame.</summary>
		public static void Finger(Vector2 position, TouchPhase phase, Vector2 delta) {
			Input.list = new[] { new Touch { position = position, phase = phase, deltaPosition = delta } };
		}
		/// <summary>Moves the mouse there, clicking in the next frame if click is set.</summary>
		public static void Mouse(Vector3 position, bool click) {
			Input.mousePosition = position;
			Input.click = click ? position : null;
		}

		/// <summary>Runs one frame of that many real seconds.</summary>
		public static void Frame(float seconds) {
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			var scripts = Scripts();
			foreach (var s in scripts.Where(s => !s.started)) {
				s.started = true;
				s.Call("Start", null);
			}
			foreach (var s in scripts) s.Call("Update", null);
			foreach (var r in routines.ToArray()) {
				if (r.owner.gone || r.done) routines.Remove(r);
				else if (r.Ready()) r.Step();
			}
			Physics.Step(Time.deltaTime);
			foreach (var s in Scripts()) s.Call("OnGUI", null);
			foreach (var d in doomed.Where(d => d.Item2 <= Time.time).ToList()) {
				doomed.Remove(d);
				(d.Item1 as GameObject)?.Kill();
			}
			foreach (var op in ops.ToArray()) {
				op.progress = Math.Min(1, op.progress + 0.25f);
				if (op.isDone = op.progress >= 1) {
					ops.Remove(op);
					Application.LoadLevel(op.level);
				}
			}
			Input.key = null;
			Input.list = new Touch[0];
			Input.click = null;
			if (next != null) Load(next);
		}

		static MonoBehaviour[] Scripts() {
			return GameObject.Scene().SelectMany(g => g.comps.OfType<MonoBehaviour>()).Where(s => s.enabled).ToArray();
		}

		/// <summary>Removes the scene's objects and builds the named one.</summary>
		static void Load(string level) {
			next = null;
			foreach (var g in GameObject.all.ToArray()) g.Kill();
			routines.Clear();
			doomed.Clear();
			Application.loadedLevelName = level;
			Console.WriteLine("Level loaded: " + level);
			loader(level);
		}

		/// <summary>Writes out what a script threw; the frame goes on.</summary>
		internal static void Report(Exception e) { Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message); }
	}
}
