// Stand-in for the Unity engine (not Unity): camera, colliders as boxes, ray casts and rigidbodies.
// Nothing is simulated: bodies keep what they are given, and the host sends the collisions.
namespace UnityEngine {
	/// <summary>Orthographic: one world unit a screen pixel from the camera's position, rays along +z.</summary>
	public class Camera : Behaviour {
		public float nearClipPlane = 0.3f;

		public static Camera main { get { return (Camera)Object.FindObjectOfType(typeof(Camera)); } }

		public Ray ScreenPointToRay (Vector3 position) { return new Ray(transform.position + new Vector3(position.x, position.y, 0), Vector3.forward); }

		public Vector3 ScreenToWorldPoint (Vector3 position) { return transform.position + position; }
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public Vector2 textureCoord;
	}

	/// <summary>A box: the transform's scale around its position.</summary>
	public class Collider : Component {
		public bool enabled = true;
	}

	public class MeshCollider : Collider {}

	public class Collider2D : Component {
		public bool enabled = true;
	}

	public static class Physics {
		public static bool Raycast (Ray ray, out RaycastHit hitInfo) {
			return Cast(ray.origin, ray.direction, float.MaxValue, ~0, out hitInfo);
		}

		public static bool Linecast (Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) {
			return Cast(start, end - start, 1f, layerMask, out hitInfo);
		}

		/// <summary>The nearest box crossed by origin + t * direction, 0 &lt;= t &lt;= maxT.</summary>
		static bool Cast (Vector3 origin, Vector3 direction, float maxT, int layerMask, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
					foreach (Collider c in go.GetComponents<Collider>().Where(c => c.enabled)) {
						Vector3 center = go.transform.position, size = go.transform.localScale;
						float near = 0f, far = maxT;
						for (int i = 0; i < 3 && near <= far; i++) {
							float low = center[i] - Mathf.Abs(size[i]) / 2, high = center[i] + Mathf.Abs(size[i]) / 2;
							if (Mathf.Abs(direction[i]) < 1e-9f) {
								if (origin[i] < low || origin[i] > high) far = -1f;
								continue;
							}
							float t1 = (low - origin[i]) / direction[i], t2 = (high - origin[i]) / direction[i];
							near = System.Math.Max(near, System.Math.Min(t1, t2));
							far = System.Math.Min(far, System.Math.Max(t1, t2));
						}
						if (near > far || near >= best) continue;
						best = near;
						Vector3 p = origin + direction * near;
						hitInfo.collider = c;
						hitInfo.point = p;
						hitInfo.textureCoord = new Vector2((p.x - center.x) / Mathf.Abs(size.x) + 0.5f, (p.y - center.y) / Mathf.Abs(size.y) + 0.5f);
					}
			return (object)hitInfo.collider != null;
		}
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody : Component {
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool isKinematic, useGravity = true, freezeRotation;
		public Vector3 velocity, angularVelocity;

		public void AddForce (Vector3 force, ForceMode mode = ForceMode.Force) {
			if (mode == ForceMode.Force || mode == ForceMode.Impulse) force = force / mass;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) force = force * Time.fixedDeltaTime;
			velocity = velocity + force;
		}

		public void AddForce (float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
	}

	public class Rigidbody2D : Component {
		public float mass = 1f, gravityScale = 1f, angularVelocity;
		public Vector2 velocity;

		public void AddForce (Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
			velocity = velocity + force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f);
		}
	}

	public class FixedJoint : Component {
		public Rigidbody connectedBody;
	}

	public struct ContactPoint {
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	/// <summary>A collision, made and sent by the host with SendMessage("OnCollisionEnter", …).</summary>
	public class Collision {
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Collider collider;
		public GameObject gameObject;
	}

	/// <summary>A 2D collision, made and sent by the host with SendMessage("OnCollisionEnter2D", …).</summary>
	public class Collision2D {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}
}
