// Stand-in for the Unity engine (not Unity): the frame loop, scene loading, time, input and log.
// Engine is the host's side: it registers the scene builders, steps frames and makes prefabs.
using System.Collections;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal class Invocation {
			internal MonoBehaviour owner;
			internal string method;
			internal float time, rate;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static List<AsyncOperation> loads = new List<AsyncOperation>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>The host's scene builders, by level name, as Unity would build the scene files.</summary>
		public static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
		/// <summary>Set by Application.Quit: the host ends its run.</summary>
		public static bool quit;

		/// <summary>A prefab: an object outside the scene, whose scripts never run, to instantiate.</summary>
		public static GameObject Prefab (string name) { return new GameObject(name, true); }

		/// <summary>One frame of dt seconds: Start, FixedUpdate, OnMouseDown, Update, invokes, coroutines, loads, destroys.</summary>
		public static void Frame (float dt = 1f / 30f) {
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.realtimeSinceStartup += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.Advance();
			List<MonoBehaviour> all = objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour mb in all)
				if (Runs(mb) && !mb.started) { mb.started = true; Call(mb, "Start"); }
			// FixedUpdate runs exactly once per frame here, whatever dt and Time.fixedDeltaTime
			// are, unlike Unity, which runs it as many times as fixed steps fit into the frame.
			foreach (MonoBehaviour mb in all) if (Runs(mb) && mb.started) Call(mb, "FixedUpdate");
			RaycastHit hit;
			if (Input.GetMouseButtonDown(0) && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
				hit.collider.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
			foreach (MonoBehaviour mb in all) if (Runs(mb) && mb.started) Call(mb, "Update");
			foreach (Invocation i in invokes.ToArray()) {
				while (invokes.Contains(i) && i.time <= Time.time) {
					if (i.owner.destroyed) { invokes.Remove(i); break; }
					if (i.rate <= 0f) invokes.Remove(i); else i.time += i.rate;
					Call(i.owner, i.method);
				}
			}
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
				object wait = co.routine.Current;
				AsyncOperation op = wait as AsyncOperation;
				bool ready = op != null ? op.isDone : wait is WaitForSeconds ? Time.time >= co.until : co.frame < Time.frameCount;
				if (ready && !Step(co)) coroutines.Remove(co);
			}
			while (loads.Count > 0) {
				AsyncOperation op = loads.FirstOrDefault(l => l.allowSceneActivation);
				if (op == null) break;
				loads.Remove(op);
				if (!op.additive) {
					foreach (GameObject go in objects.ToArray()) if (!go.transform.root.gameObject.keep) DestroyNow(go);
					Application.loadedLevelName = op.level;
				}
				System.Action build;
				if (scenes.TryGetValue(op.level, out build)) build(); else Debug.LogError("Level '" + op.level + "' couldn't be loaded");
				op.isDone = true;
				op.progress = 1f;
			}
			// After the loads, so that what a new scene's Awake destroys is gone before its Start.
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (d.Value <= Time.time) { destroys.Remove(d); DestroyNow(d.Key); }
		}

		internal static AsyncOperation Load (string level, bool additive) {
			AsyncOperation op = new AsyncOperation { level = level, additive = additive, progress = 0.9f };
			loads.Add(op);
			return op;
		}

		static bool Runs (MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		internal static bool Step (Coroutine co) {
			if (!co.routine.MoveNext()) return false;
			co.frame = Time.frameCount;
			WaitForSeconds w = co.routine.Current as WaitForSeconds;
			if (w != null) co.until = Time.time + w.seconds;
			return true;
		}

		internal static void Wake (Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		/// <summary>Calls the named method of a script, private ones too, with value if it takes one.</summary>
		internal static bool Call (MonoBehaviour mb, string name, object value = null, bool hasValue = false) {
			string key = mb.GetType().FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (System.Type t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null) return false;
			try {
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { hasValue ? value : null });
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		internal static void Collect (GameObject go, List<GameObject> tree) {
			tree.Add(go);
			foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, tree);
		}

		internal static void Destroy (Object obj, float t) {
			if ((object)obj != null) destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void DestroyNow (Object obj) {
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null) {
				List<GameObject> tree = new List<GameObject>();
				Collect(go, tree);
				foreach (GameObject g in tree) {
					foreach (Component c in g.components.ToArray()) DestroyNow(c);
					g.destroyed = true;
					objects.Remove(g);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			} else if (comp != null) {
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null && mb.enabled && comp.gameObject.activeInHierarchy) Call(mb, "OnDisable");
				if (mb != null && mb.awoken) Call(mb, "OnDestroy");
				comp.gameObject.components.Remove(comp);
			}
			obj.destroyed = true;
		}

		/// <summary>Instantiate: copies the object with its children and components (a game script, as Serialized); references to the
		/// original's own objects point at the copy's.</summary>
		internal static GameObject Clone (GameObject original, Vector3? position, Quaternion? rotation) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(original, null, map);
			if (position != null) copy.transform.position = position.Value;
			if (rotation != null) copy.transform.rotation = rotation.Value;
			foreach (Object o in map.Values) {
				if (o is GameObject || o is Transform) continue;
				for (System.Type t = o.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object field = f.GetValue(o);
						Object value = field as Object;
						Object[] array = field as Object[];
						if ((object)value != null && map.ContainsKey(value)) f.SetValue(o, map[value]);
						if (array != null && array.Any(a => (object)a != null && map.ContainsKey(a))) {
							System.Array mapped = System.Array.CreateInstance(f.FieldType.GetElementType(), array.Length);
							for (int i = 0; i < array.Length; i++) mapped.SetValue((object)array[i] != null && map.ContainsKey(array[i]) ? map[array[i]] : array[i], i);
							f.SetValue(o, mapped);
						}
					}
			}
			List<GameObject> tree = new List<GameObject>();
			Collect(copy, tree);
			foreach (GameObject g in tree)
				if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) Wake(c);
			return copy;
		}

		static GameObject CloneTree (GameObject original, Transform parent, Dictionary<Object, Object> map) {
			GameObject g = new GameObject(original.name);
			g.active = original.active;
			g.tag = original.tag;
			g.layer = original.layer;
			if (parent != null) g.transform.SetParentLocal(parent);
			g.transform.localPosition = original.transform.localPosition;
			g.transform.localRotation = original.transform.localRotation;
			g.transform.localScale = original.transform.localScale;
			map[original] = g;
			map[original.transform] = g.transform;
			foreach (Component c in original.components) {
				if (c is Transform) continue;
				Component copy = c.GetType().Assembly == typeof(Engine).Assembly ? (Component)c.ShallowCopy() : Serialized((MonoBehaviour)c);
				copy.gameObject = g;
				MonoBehaviour mb = copy as MonoBehaviour;
				if (mb != null) mb.awoken = mb.started = false;
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in original.transform.children) CloneTree(child.gameObject, g.transform, map);
			return g;
		}

		/// <summary>A game script's copy as Unity makes it: a new instance with the original's enabled state
		/// and its serialized fields, the public ones but [NonSerialized].</summary>
		static MonoBehaviour Serialized (MonoBehaviour original) {
			MonoBehaviour copy = (MonoBehaviour)System.Activator.CreateInstance(original.GetType(), true);
			copy.enabled = original.enabled;
			for (System.Type t = original.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					if ((f.Attributes & FieldAttributes.NotSerialized) == 0) f.SetValue(copy, f.GetValue(original));
			return copy;
		}
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }
		/// <summary>Set by the host to a folder of its own.</summary>
		public static string persistentDataPath = ".";

		public static void LoadLevel (string name) { Engine.Load(name, false); }
		public static void LoadLevelAdditive (string name) { Engine.Load(name, true); }

		public static AsyncOperation LoadLevelAsync (string name) {
			AsyncOperation op = Engine.Load(name, false);
			op.allowSceneActivation = false;
			return op;
		}

		/// <summary>
		/// Quit only sets the flag for the host, unlike a built Unity player, where it closes the
		/// application.
		/// </summary>
		public static void Quit () { Engine.quit = true; }

		/// <summary>There is no browser: the address is written to the console.</summary>
		public static void OpenURL (string url) { System.Console.WriteLine(url); }
	}

	public static class Time {
		public static float deltaTime, time, unscaledDeltaTime, realtimeSinceStartup;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;
	}

	public enum KeyCode { None, LeftArrow, RightArrow }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>The input device: the host sets the mouse, touches, keys and tilt before a frame.</summary>
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseButton;
		public static Touch[] touches = new Touch[0];
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 acceleration;
		static bool previous, down, up;

		internal static void Advance () {
			down = mouseButton && !previous;
			up = !mouseButton && previous;
			previous = mouseButton;
		}

		public static int touchCount { get { return touches.Length; } }
		/// <summary>
		/// Only button 0 is read here: GetMouseButton, GetMouseButtonDown and GetMouseButtonUp give
		/// false for buttons 1 and 2, which Unity maps to the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton (int button) { return button == 0 && mouseButton; }
		public static bool GetMouseButtonDown (int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp (int button) { return button == 0 && up; }
		public static bool GetKey (KeyCode key) { return keys.Contains(key); }
	}

	/// <summary>The engine's log, written to the standard error.</summary>
	public static class Debug {
		public static void Log (object message) { System.Console.Error.WriteLine(message); }
		public static void LogError (object message) { System.Console.Error.WriteLine("Error: " + message); }
	}
}
