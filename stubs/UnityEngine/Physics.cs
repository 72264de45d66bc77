// Stand-in for Unity's physics components: a Rigidbody that moves by its velocity and rests on y = 0; colliders hold values.
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		static Vector3 Change(Vector3 f, ForceMode mode, float mass)
		{
			float dt = Time.fixedDeltaTime;
			switch (mode)
			{
				case ForceMode.Force: return f * (dt / mass);
				case ForceMode.Acceleration: return f * dt;
				case ForceMode.Impulse: return f / mass;
				default: return f;
			}
		}

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) { velocity += Change(force, mode, mass); }
		public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force), ForceMode.Force); }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity += Change(torque, mode, mass); }
		public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.TransformDirection(torque), ForceMode.Force); }
		public void AddRelativeTorque(Vector3 torque, ForceMode mode) { AddTorque(transform.TransformDirection(torque), mode); }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force); }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force); }

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 d = position - (explosionPosition - Vector3.up * upwardsModifier);
			float dist = d.magnitude;
			if (explosionRadius > 0 && dist > explosionRadius) return;
			float f = explosionRadius > 0 ? explosionForce * (1 - dist / explosionRadius) : explosionForce;
			AddForce((dist > 0 ? d / dist : Vector3.up) * f, mode);
		}

		/// <summary>
		/// Unlike Unity's physics, useGravity, angularVelocity, angularDrag and colliders have no
		/// effect on motion here. The body moves only by its velocity and is stopped at y = 0,
		/// where Unity has no floor.
		/// </summary>
		internal void Step(float dt)
		{
			if (isKinematic) return;
			velocity = velocity * Mathf.Clamp01(1 - drag * dt);
			Vector3 p = position + velocity * dt;
			if (p.y < 0) { p.y = 0; if (velocity.y < 0) velocity.y = 0; }
			position = p;
		}
	}

	/// <summary>
	/// Colliders here only hold values and nothing tests them for contact, so, unlike Unity, they
	/// raise no collision or trigger messages.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true, isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r) return r;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
	public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; }
	public class CapsuleCollider : Collider { public Vector3 center; public float radius = 0.5f, height = 2f; public int direction = 1; }
	public class MeshCollider : Collider { public bool convex; }

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	// What OnCollisionEnter receives; the host or a test builds it for the other object, with the contact point.
	public class Collision
	{
		public Collision() { }

		public Collision(GameObject other, Vector3 point)
		{
			gameObject = other;
			collider = other.GetComponentInChildren<Collider>();
			rigidbody = collider ? collider.attachedRigidbody : other.GetComponent<Rigidbody>();
			contacts = new[] { new ContactPoint { point = point, otherCollider = collider } };
		}

		public GameObject gameObject;
		public Collider collider;
		public Rigidbody rigidbody;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Vector3 relativeVelocity;
		public Transform transform { get { return gameObject ? gameObject.transform : null; } }
	}
}
