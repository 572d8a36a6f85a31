// Stand-in for the Unity engine: Rigidbody, colliders, WheelCollider, Collision and Physics queries.
// No shapes are simulated: a body keeps its velocities, forces change them, and each fixed step
// (Runtime calls Component.FixedStep after the FixedUpdate round) moves it by them. There is no
// gravity and no contact; rays find nothing; the host or a test delivers collisions and triggers
// with SendMessage("OnCollisionEnter", new Collision(...)) / SendMessage("OnTriggerEnter", collider).
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public enum QueryTriggerInteraction { Ignore = 1 }

	public class Rigidbody : Component
	{
		// Unity's default cap on the spin of a body, in radians per second.
		const float MaxAngularVelocity = 7f;

		// What AddForce/AddTorque gathered since the last step: accelerations and velocity changes.
		Vector3 acceleration, velocityChange, angularAcceleration, angularVelocityChange;

		public Vector3 velocity { get; set; }

		// Radians per second about a world axis.
		public Vector3 angularVelocity { get; set; }

		public float mass { get; set; } = 1f;

		public float angularDrag { get; set; } = 0.05f;

		/// <summary>
		/// Applied at the next fixed step, as in Unity: Force adds force/mass × fixedDeltaTime,
		/// Acceleration force × fixedDeltaTime, Impulse force/mass, VelocityChange force.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			Gather(force, mode, ref acceleration, ref velocityChange);
		}

		// As AddForce, about a world axis; without shapes the inertia tensor is taken as mass × identity.
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			Gather(torque, mode, ref angularAcceleration, ref angularVelocityChange);
		}

		void Gather(Vector3 f, ForceMode mode, ref Vector3 accel, ref Vector3 change)
		{
			switch (mode)
			{
				case ForceMode.Force: accel += f / mass; break;
				case ForceMode.Acceleration: accel += f; break;
				case ForceMode.Impulse: change += f / mass; break;
				case ForceMode.VelocityChange: change += f; break;
			}
		}

		// The velocity of the body at a world point: v + w × (point - body position).
		internal Vector3 PointVelocity(Vector3 worldPoint)
		{
			return velocity + Vector3.Cross(angularVelocity, worldPoint - transform.position);
		}

		internal override void FixedStep()
		{
			float dt = Time.fixedDeltaTime;
			velocity += acceleration * dt + velocityChange;
			Vector3 w = (angularVelocity + angularAcceleration * dt + angularVelocityChange) * Mathf.Clamp01(1f - angularDrag * dt);
			if (w.sqrMagnitude > MaxAngularVelocity * MaxAngularVelocity)
				w = w.normalized * MaxAngularVelocity;
			angularVelocity = w;
			acceleration = velocityChange = angularAcceleration = angularVelocityChange = Vector3.zero;

			Transform t = transform;
			if (velocity.sqrMagnitude > 0f)
				t.position += velocity * dt;
			float speed = w.magnitude;
			if (speed > 0f)
				t.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, w) * t.rotation;
		}
	}

	public class Collider : Component
	{
		// The body this collider moves with: on its own object or the nearest parent.
		internal Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
	}

	public struct WheelFrictionCurve
	{
		public float extremumSlip { get; set; }
		public float extremumValue { get; set; }
		public float asymptoteSlip { get; set; }
		public float asymptoteValue { get; set; }
		public float stiffness { get; set; }
	}

	public struct WheelHit
	{
		public Vector3 point { get; set; }
		public float forwardSlip { get; set; }
		public float sidewaysSlip { get; set; }
	}

	/// <summary>
	/// Keeps the torques, steer angle and friction it is given; no wheel force acts on the body.
	/// Its rpm follows the body's speed along the wheel's heading at the wheel; it always stands on
	/// ground (while active) with the slip StandIn.SetWheelSlip set.
	/// </summary>
	public class WheelCollider : Collider
	{
		internal float forwardSlip, sidewaysSlip;
		float spinAngle;

		public float radius { get; set; } = 0.5f;

		public float motorTorque { get; set; }

		public float brakeTorque { get; set; }

		// Degrees about the wheel's up axis.
		public float steerAngle { get; set; }

		// Unity's default sideways friction.
		public WheelFrictionCurve sidewaysFriction { get; set; } = new WheelFrictionCurve
		{
			extremumSlip = 0.2f, extremumValue = 1f, asymptoteSlip = 0.5f, asymptoteValue = 0.75f, stiffness = 1f
		};

		Vector3 heading { get { return Quaternion.AngleAxis(steerAngle, transform.up) * transform.forward; } }

		// Turns per minute: the forward speed at the wheel over the wheel's circumference.
		public float rpm
		{
			get
			{
				Rigidbody body = attachedRigidbody;
				if (body == null)
					return 0f;
				float speed = Vector3.Dot(body.PointVelocity(transform.position), heading);
				return speed / (2f * Mathf.PI * radius) * 60f;
			}
		}

		// False while the wheel's object is inactive; else the contact under the wheel and the slip set.
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			if (!gameObject.activeInHierarchy)
				return false;
			hit.point = transform.position - transform.up * radius;
			hit.forwardSlip = forwardSlip;
			hit.sidewaysSlip = sidewaysSlip;
			return true;
		}

		// The wheel at the collider's place, turned by the steer angle and by its roll so far.
		public void GetWorldPose(out Vector3 pos, out Quaternion quat)
		{
			pos = transform.position;
			quat = transform.rotation * Quaternion.Euler(spinAngle, steerAngle, 0f);
		}

		internal override void FixedStep()
		{
			spinAngle = Mathf.Repeat(spinAngle + rpm * 6f * Time.fixedDeltaTime, 360f);
		}
	}

	public struct ContactPoint
	{
		public ContactPoint(Vector3 point)
		{
			this.point = point;
		}

		public Vector3 point { get; }
	}

	/// <summary>
	/// What OnCollisionEnter receives. The host or a test builds it: collider is the other object's
	/// collider, relativeVelocity the velocity of the two relative to each other, contacts the
	/// world points of contact.
	/// </summary>
	public class Collision
	{
		public Collision(Collider collider, Vector3 relativeVelocity, params ContactPoint[] contacts)
		{
			this.collider = collider;
			this.relativeVelocity = relativeVelocity;
			this.contacts = contacts;
		}

		public Collider collider { get; }

		public Vector3 relativeVelocity { get; }

		public ContactPoint[] contacts { get; }

		// The other object: its body's object when it has a body, else the collider's object.
		public GameObject gameObject
		{
			get
			{
				Rigidbody body = collider.attachedRigidbody;
				return body != null ? body.gameObject : collider.gameObject;
			}
		}
	}

	// Nothing is ever hit: no shape is simulated.
	public struct RaycastHit
	{
		public Vector3 point { get; }

		public float distance { get; }

		public Transform transform { get; }
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			return new RaycastHit[0];
		}
	}
}
