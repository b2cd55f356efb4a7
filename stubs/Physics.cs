// A plain stand-in for the Unity engine, which can't be had here: plain physics with sphere
// colliders, enough for the scripts to run.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// How a force is applied.
	/// </summary>
	public enum ForceMode { Force, Impulse }

	/// <summary>
	/// A body that moves by its velocity unless kinematic; its mass is 1.
	/// </summary>
	public class Rigidbody : Component {
		/// <summary>Units a second.</summary>
		public Vector3 velocity;
		/// <summary>Radians a second about each axis.</summary>
		internal Vector3 spin;
		/// <summary>Moved by scripts only.</summary>
		public bool isKinematic;
		/// <summary>Pulled down.</summary>
		public bool useGravity = true;

		float Scale(ForceMode mode) { return isKinematic ? 0 : mode == ForceMode.Impulse ? 1 : Time.fixedDeltaTime; }
		/// <summary>Pushes along the world axes.</summary>
		public void AddForce(Vector3 force, ForceMode mode) { velocity += force * Scale(mode); }
		/// <summary>Pushes away from a point, falling to nothing at the radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode) {
			var d = transform.position - explosionPosition;
			float f = explosionForce * (1 - d.magnitude / explosionRadius);
			if (f > 0) velocity += (d + Vector3.up * upwardsModifier).normalized * f * Scale(mode);
		}
		/// <summary>Spins it.</summary>
		public void AddTorque(Vector3 torque) { spin += torque * Scale(ForceMode.Force); }
	}

	/// <summary>
	/// A sphere around its object's position.
	/// </summary>
	public class Collider : Component {
		/// <summary>Reports overlaps without being solid.</summary>
		public bool isTrigger;
		/// <summary>The sphere's radius.</summary>
		public float radius = 0.5f;
		internal bool Touches(Collider other) { return (transform.position - other.transform.position).magnitude <= radius + other.radius; }
	}

	/// <summary>
	/// A sphere collider.
	/// </summary>
	public class SphereCollider : Collider { }

	/// <summary>
	/// A collider moved by scripts, which reports what it runs into.
	/// </summary>
	public class CharacterController : Collider {
		/// <summary>The height.</summary>
		public float height = 2;
		/// <summary>Moves, and sends OnControllerColliderHit for each solid collider it runs into.</summary>
		public void Move(Vector3 motion) {
			var before = Physics.Colliders().Where(c => !c.isTrigger && Touches(c)).ToList();
			transform.position += motion;
			foreach (var c in Physics.Colliders().Where(c => !c.isTrigger && c.gameObject != gameObject && Touches(c)).Except(before).ToList()) {
				gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { gameObject = c.gameObject });
			}
		}
	}

	/// <summary>
	/// What a CharacterController ran into.
	/// </summary>
	public class ControllerColliderHit {
		/// <summary>The object hit.</summary>
		public GameObject gameObject { get; internal set; }
	}

	/// <summary>
	/// A point of contact.
	/// </summary>
	public struct ContactPoint {
		/// <summary>Where, and the surface's normal there.</summary>
		public Vector3 point, normal;
	}

	/// <summary>
	/// A collision with another object.
	/// </summary>
	public class Collision {
		/// <summary>The other object.</summary>
		public GameObject gameObject { get; internal set; }
		/// <summary>The contacts.</summary>
		public ContactPoint[] contacts { get; internal set; }
	}

	/// <summary>
	/// Where a ray hit.
	/// </summary>
	public struct RaycastHit {
		/// <summary>The point hit.</summary>
		public Vector3 point;
	}

	/// <summary>
	/// The physics of the scene.
	/// </summary>
	public static class Physics {
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static IEnumerable<Collider> Colliders() { return GameObject.Scene().SelectMany(g => g.comps.OfType<Collider>()); }

		/// <summary>The colliders within the radius.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			return Colliders().Where(c => (c.transform.position - position).magnitude <= radius + c.radius).ToArray();
		}

		/// <summary>The nearest solid collider that the ray enters, not one it starts in.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			var d = ray.direction.normalized;
			foreach (var c in Colliders().Where(c => !c.isTrigger)) {
				var o = ray.origin - c.transform.position;
				float b = Vector3.Dot(o, d), q = Vector3.Dot(o, o) - c.radius * c.radius, t = -b - (float)Math.Sqrt(b * b - q);
				if (q > 0 && t >= 0 && t < best) {
					best = t;
					hitInfo.point = ray.origin + d * t;
				}
			}
			return best < float.MaxValue;
		}

		/// <summary>Moves the bodies over dt in steps of a quarter unit at most, sending the contacts of each step.</summary>
		internal static void Step(float dt) {
			var bodies = GameObject.Scene().SelectMany(g => g.comps.OfType<Rigidbody>()).Where(b => !b.isKinematic).ToList();
			int n = 1 + (int)(bodies.Select(b => b.velocity.magnitude * dt).DefaultIfEmpty().Max() / 0.25f);
			dt /= n;
			for (int s = 0; s < n; s++) {
				foreach (var b in bodies) {
					if (b.useGravity) b.velocity += Vector3.up * (-9.81f * dt);
					b.transform.position += b.velocity * dt;
					var a = b.spin * (float)(dt * 180 / Math.PI);
					b.transform.rotation = Quaternion.Euler(a.x, a.y, a.z) * b.transform.rotation;
				}
				Contacts();
			}
		}

		/// <summary>Sends OnTriggerEnter or OnCollisionEnter to both objects of each pair that starts to overlap.</summary>
		static void Contacts() {
			var cs = Colliders().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cs.Count; i++) {
				for (int j = i + 1; j < cs.Count; j++) {
					Collider a = cs[i], b = cs[j];
					if (a.gameObject == b.gameObject || !a.Touches(b) || !now.Add((a, b)) || touching.Contains((a, b))) continue;
					if (a.isTrigger || b.isTrigger) {
						a.gameObject.SendMessage("OnTriggerEnter", b);
						b.gameObject.SendMessage("OnTriggerEnter", a);
					} else {
						a.gameObject.SendMessage("OnCollisionEnter", Hit(b, a));
						b.gameObject.SendMessage("OnCollisionEnter", Hit(a, b));
					}
				}
			}
			touching = now;
		}
		/// <summary>The collision with other as seen from me: the point on other's surface and its normal.</summary>
		static Collision Hit(Collider other, Collider me) {
			var n = (me.transform.position - other.transform.position).normalized;
			return new Collision { gameObject = other.gameObject, contacts = new[] { new ContactPoint { point = other.transform.position + n * other.radius, normal = n } } };
		}
	}
}
