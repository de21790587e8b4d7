// Stand-in for the Unity engine's physics: bodies move by their velocity each fixed step; forces
// change the velocity. There is no collision detection: contacts come from Engine.Trigger,
// Collide and Leave.
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public RigidbodyConstraints constraints;

		/// <summary>Frozen position axes do not move.</summary>
		internal void Step(float dt)
		{
			Vector3 v = velocity;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
			transform.position += v * dt;
		}

		static Vector3 Change(Vector3 amount, ForceMode mode, float mass)
		{
			switch (mode)
			{
				case ForceMode.Force: return amount * Time.fixedDeltaTime / mass;
				case ForceMode.Acceleration: return amount * Time.fixedDeltaTime;
				case ForceMode.Impulse: return amount / mass;
				default: return amount;
			}
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode, mass);

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += Change(torque, mode, mass);

		/// <summary>Pushes away from the centre (lowered by upwardsModifier), fading to nothing at the radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
		{
			Vector3 direction = transform.position - (explosionPosition - new Vector3(0, upwardsModifier, 0));
			float distance = direction.magnitude;
			if (explosionRadius > 0 && distance > explosionRadius)
				return;
			float falloff = explosionRadius > 0 ? 1 - distance / explosionRadius : 1;
			AddForce(direction.normalized * explosionForce * falloff, mode);
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class CapsuleCollider : Collider { }

	public struct ContactPoint
	{
		public Vector3 point;
	}

	/// <summary>A contact from the other object, with one contact point midway between the two.</summary>
	public class Collision
	{
		public Collider collider { get; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
		public ContactPoint[] contacts { get; }

		internal Collision(GameObject self, GameObject other)
		{
			collider = Engine.ColliderOf(other);
			contacts = new[] { new ContactPoint { point = (self.transform.position + other.transform.position) / 2 } };
		}
	}
}
