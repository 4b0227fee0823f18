// Stand-in for the Unity engine (not Unity): objects, components and their lifecycle, run by Engine.
using System.Collections;

namespace UnityEngine {
	/// <summary>
	/// Imitates Unity's object model. GameObjects register with Engine, hold a Transform and their
	/// components, and wake or disable those components as their activity changes. A destroyed
	/// object compares equal to null. Invoke and coroutines are queued on Engine.
	/// </summary>
	public class Object {
		internal bool destroyed;
		string _name;

		public string name {
			get { Component c = this as Component; return c != null ? c.gameObject._name : _name; }
			set { Component c = this as Component; if (c != null) c.gameObject._name = value; else _name = value; }
		}

		public static bool operator == (Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return this == o as Object; }
		public override int GetHashCode () { return base.GetHashCode(); }
		public override string ToString () { return name; }
		public static implicit operator bool (Object o) { return o != null; }

		internal Object ShallowCopy () { return (Object)MemberwiseClone(); }

		public static void Destroy (Object obj, float t = 0f) { Engine.Destroy(obj, t); }

		public static void DontDestroyOnLoad (Object target) {
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate (Object original) {
			// Only GameObjects can be cloned here: any other Object throws InvalidCastException,
			// while Unity's Instantiate also copies components and assets.
			return Engine.Clone((GameObject)original, null, null);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			return Engine.Clone((GameObject)original, position, rotation);
		}

		public static Object FindObjectOfType (System.Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object[] FindObjectsOfType (System.Type type) {
			// Only components are searched, so asking for GameObject gives an empty array, unlike
			// Unity.
			return Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).Where(type.IsInstanceOfType).ToArray();
		}

		public static T[] FindObjectsOfType<T> () where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true, keep, asset;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject (string name = "New Game Object") : this(name, false) {}

		internal GameObject (string name, bool asset) {
			this.name = name;
			this.asset = asset;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (!asset) Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && !asset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			if (active == value) return;
			List<GameObject> tree = new List<GameObject>();
			Engine.Collect(this, tree);
			bool[] was = tree.Select(g => g.activeInHierarchy).ToArray();
			active = value;
			for (int i = 0; i < tree.Count; i++) {
				if (!was[i] && tree[i].activeInHierarchy) {
					foreach (Component c in tree[i].components.ToArray()) Engine.Wake(c);
				} else if (was[i] && !tree[i].activeInHierarchy) {
					foreach (Component c in tree[i].components.ToArray()) {
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.enabled) Engine.Call(mb, "OnDisable");
					}
				}
			}
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent (System.Type type) {
			Component c = (Component)System.Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component c in components) if (c is T) return (T)c;
			return null;
		}

		public T[] GetComponents<T> () where T : Component { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T> () where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T> () where T : Component {
			List<GameObject> tree = new List<GameObject>();
			Engine.Collect(this, tree);
			return tree.SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.enabled && !mb.destroyed) received |= Engine.Call(mb, methodName, value, true);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T> () where T : Component { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T> () where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T> () where T : Component { return gameObject.GetComponentsInChildren<T>(); }

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			gameObject.SendMessage(methodName, value, options);
		}

		public AudioSource audio { get { return gameObject.audio; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
		public Collider2D collider2D { get { return gameObject.collider2D; } }
		public Animation animation { get { return gameObject.animation; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
	}

	public class Behaviour : Component {
		bool _enabled = true;

		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				_enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && mb.awoken && !destroyed && gameObject.activeInHierarchy)
					Engine.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public static void print (object message) { Debug.Log(message); }

		public void Invoke (string methodName, float time) { InvokeRepeating(methodName, time, 0f); }

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, time = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke () { Engine.invokes.RemoveAll(i => i.owner == this); }

		public void CancelInvoke (string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

		public Coroutine StartCoroutine (IEnumerator routine) {
			Coroutine co = new Coroutine { owner = this, routine = routine };
			if (Engine.Step(co)) Engine.coroutines.Add(co);
			return co;
		}
	}

	public sealed class Transform : Component {
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return _parent; }
			set {
				Vector3 p = position;
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
				position = p;
			}
		}

		internal void SetParentLocal (Transform p) { _parent = p; p.children.Add(this); }

		public Transform root { get { return _parent == null ? this : _parent.root; } }

		public Vector3 position {
			// Only the parents' positions are added: parent rotation and scale are not applied,
			// unlike Unity, where they are.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		/// <summary>
		/// The same value as localRotation: parents' rotations are not combined, unlike Unity.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

		public Vector3 right { get { return localRotation * Vector3.right; } }

		public void Translate (Vector3 translation) { position = position + translation; }

		public Transform FindChild (string name) { return children.FirstOrDefault(c => c.name == name); }
	}

	public class YieldInstruction {}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal float until;
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class AsyncOperation : YieldInstruction {
		internal string level;
		internal bool additive;
		public bool isDone;
		public float progress;
		public bool allowSceneActivation = true;
	}

	public sealed class HideInInspector : System.Attribute {}

	public sealed class RangeAttribute : System.Attribute {
		/// <summary>
		/// min and max are dropped here, while Unity's attribute keeps them as fields.
		/// </summary>
		public RangeAttribute (float min, float max) {}
	}
}
