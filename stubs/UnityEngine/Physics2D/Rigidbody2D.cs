// Stand-in for the engine's Rigidbody2D: keeps its body settings and velocities; forces and impulses change velocity at once
// (moving the masses of the dynamic bodies under it too, which the physics step carries along with it); the physics step
// (PhysicsWorld2D) moves the body by its velocity and gravity (no joints solved, no rotation from contacts).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyType2D
	{
		Dynamic = 0,
		Kinematic = 1,
		Static = 2
	}

	public enum ForceMode2D
	{
		Force = 0,
		Impulse = 1
	}

	[System.Flags]
	public enum RigidbodyConstraints2D
	{
		None = 0,
		FreezePositionX = 1,
		FreezePositionY = 2,
		FreezePosition = 3,
		FreezeRotation = 4,
		FreezeAll = 7
	}

	public sealed class Rigidbody2D : Component
	{
		// Run-time state: a copy made by Instantiate starts afresh, as in the engine.
		[System.NonSerialized]
		private Vector2 velocityValue;
		[System.NonSerialized]
		private float angularVelocityValue;
		// The velocity the last physics step moved the body by (a contact's relative velocity is taken from it).
		[System.NonSerialized]
		internal Vector2 stepVelocity;

		public Rigidbody2D()
		{
			PhysicsWorld2D.Add(this);
		}

		public RigidbodyType2D bodyType { get; set; }

		public bool simulated { get; set; } = true;

		public RigidbodyConstraints2D constraints { get; set; }

		public bool freezeRotation
		{
			get { return (this.constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
			set
			{
				this.constraints = value
					? this.constraints | RigidbodyConstraints2D.FreezeRotation
					: this.constraints & ~RigidbodyConstraints2D.FreezeRotation;
			}
		}

		public float mass { get; set; } = 1f;

		public float inertia { get; set; } = 1f;

		public float drag { get; set; }

		public float angularDrag { get; set; } = 0.05f;

		public float gravityScale { get; set; } = 1f;

		// Frozen axes stay at zero, as the engine keeps them.
		public Vector2 velocity
		{
			get { return this.velocityValue; }
			set
			{
				if ((this.constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
				{
					value.x = 0f;
				}
				if ((this.constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
				{
					value.y = 0f;
				}
				this.velocityValue = value;
			}
		}

		public float angularVelocity
		{
			get { return this.angularVelocityValue; }
			set { this.angularVelocityValue = this.freezeRotation ? 0f : value; }
		}

		public Vector2 position
		{
			get { return this.transform.position; }
			set
			{
				Vector3 p = this.transform.position;
				this.transform.position = new Vector3(value.x, value.y, p.z);
			}
		}

		public float rotation
		{
			get { return this.transform.eulerAngles.z; }
			set { this.transform.rotation = Quaternion.Euler(0f, 0f, value); }
		}

		private bool ReactsToForces
		{
			get { return this.simulated && this.bodyType == RigidbodyType2D.Dynamic && this.mass > 0f; }
		}

		// The mass a force moves: the body's and that of the dynamic bodies under it, which the physics step carries with it.
		private float MovedMass
		{
			get
			{
				float mass = 0f;
				foreach (Rigidbody2D part in this.GetComponentsInChildren<Rigidbody2D>())
				{
					if (part == this || part.bodyType == RigidbodyType2D.Dynamic)
					{
						mass += part.mass;
					}
				}
				return mass;
			}
		}

		// An impulse changes velocity at once; a force acts over one fixed step.
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (!this.ReactsToForces)
			{
				return;
			}
			float step = mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime;
			this.velocity = this.velocityValue + force * (step / this.MovedMass);
		}

		public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
		{
			if (!this.ReactsToForces)
			{
				return;
			}
			this.AddForce(force, mode);
			Vector2 arm = position - this.position;
			float torque = arm.x * force.y - arm.y * force.x;
			this.AddTorque(torque, mode);
		}

		// Angular velocity is in degrees per second.
		public void AddTorque(float torque, ForceMode2D mode)
		{
			if (!this.ReactsToForces || this.inertia <= 0f)
			{
				return;
			}
			float step = mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime;
			this.angularVelocity = this.angularVelocityValue + torque * (step / this.inertia) * Mathf.Rad2Deg;
		}

		public void MovePosition(Vector2 position)
		{
			this.position = position;
		}

		public void Sleep()
		{
			this.velocityValue = Vector2.zero;
			this.angularVelocityValue = 0f;
		}

		public int attachedColliderCount
		{
			get { return this.AttachedColliders().Count; }
		}

		public int GetAttachedColliders(Collider2D[] results)
		{
			List<Collider2D> attached = this.AttachedColliders();
			int count = System.Math.Min(attached.Count, results.Length);
			for (int i = 0; i < count; i++)
			{
				results[i] = attached[i];
			}
			return count;
		}

		private List<Collider2D> AttachedColliders()
		{
			List<Collider2D> colliders = new List<Collider2D>();
			this.GetComponentsInChildren(false, colliders);
			colliders.RemoveAll(c => !c.enabled || c.attachedRigidbody != this);
			return colliders;
		}
	}
}
