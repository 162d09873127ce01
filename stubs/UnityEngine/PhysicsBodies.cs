// Stand-in for the Unity engine: rigidbodies integrated each physics step, hinge joints (angle, breaking) and constant force.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		/// <summary>
		/// Angular speed is capped at this fixed value; Unity's Rigidbody.maxAngularVelocity starts
		/// at the same default but is a property that can be set.
		/// </summary>
		const float MaxAngularVelocity = 7f;

		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		Vector3 accel, angularAccel;

		/// <summary>
		/// Reads and writes go straight to the transform here; in Unity, setting Rigidbody.position
		/// moves the body and the transform is only updated after the next physics step.
		/// </summary>
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic)
			{
				return;
			}
			float m = Math.Max(mass, 1e-7f);
			switch (mode)
			{
				case ForceMode.Force: accel += force / m; break;
				case ForceMode.Acceleration: accel += force; break;
				case ForceMode.Impulse: velocity += force / m; break;
				default: velocity += force; break;
			}
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic)
			{
				return;
			}
			float inertia = Inertia();
			switch (mode)
			{
				case ForceMode.Force: angularAccel += torque / inertia; break;
				case ForceMode.Acceleration: angularAccel += torque; break;
				case ForceMode.Impulse: angularVelocity += torque / inertia; break;
				default: angularVelocity += torque; break;
			}
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.position, force), mode);
		}

		// Scalar inertia of a solid box the size of the body's collider bounds (a unit cube if none).
		float Inertia()
		{
			Collider c = GetComponent<Collider>();
			float s = c != null ? c.bounds.size.sqrMagnitude : 3f;
			return Math.Max(Math.Max(mass, 1e-7f) * s / 18f, 1e-5f);
		}

		internal void Integrate(float dt)
		{
			Vector3 a = accel, aa = angularAccel;
			accel = angularAccel = Vector3.zero;
			if (isKinematic)
			{
				return;
			}
			Vector3 v = (velocity + (a + (useGravity ? Physics.gravity : Vector3.zero)) * dt) * Mathf.Clamp01(1f - drag * dt);
			Vector3 w = (angularVelocity + aa * dt) * Mathf.Clamp01(1f - angularDrag * dt);
			if (w.magnitude > MaxAngularVelocity)
			{
				w = w.normalized * MaxAngularVelocity;
			}
			if (freezeRotation)
			{
				w = Vector3.zero;
			}
			velocity = v;
			angularVelocity = w;
			if (v != Vector3.zero)
			{
				transform.position += v * dt;
			}
			if (w != Vector3.zero)
			{
				transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
			}
		}
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 axis = Vector3.right;
		public float breakForce = float.PositiveInfinity;
		public float breakTorque = float.PositiveInfinity;
		bool broken;

		// There is no constraint solver: a joint whose break limit is lowered to zero breaks on the next step.
		internal virtual void Step(float dt)
		{
			if (!broken && (breakForce <= 0f || breakTorque <= 0f))
			{
				broken = true;
				gameObject.SendMessage("OnJointBreak", breakForce, SendMessageOptions.DontRequireReceiver);
				Destroy(this);
			}
		}
	}

	public class HingeJoint : Joint
	{
		Quaternion? rest;

		Quaternion Relative()
		{
			Quaternion q = transform.rotation;
			return connectedBody != null ? Quaternion.Inverse(connectedBody.transform.rotation) * q : q;
		}

		// Twist about the hinge axis since the first physics step, in degrees (-180..180].
		public float angle
		{
			get
			{
				if (rest == null)
				{
					rest = Relative();
				}
				Quaternion d = Quaternion.Inverse(rest.Value) * Relative();
				Vector3 a = axis.normalized;
				float deg = 2f * Mathf.Atan2(d.x * a.x + d.y * a.y + d.z * a.z, d.w) * Mathf.Rad2Deg;
				return deg > 180f ? deg - 360f : deg <= -180f ? deg + 360f : deg;
			}
		}

		internal override void Step(float dt)
		{
			if (rest == null)
			{
				rest = Relative();
			}
			base.Step(dt);
		}
	}

	// Pushes its rigidbody with a constant force every physics frame.
	public class ConstantForce : Behaviour
	{
		public Vector3 force;

		void FixedUpdate()
		{
			Rigidbody rb = GetComponent<Rigidbody>();
			if (rb != null)
			{
				rb.AddForce(force);
			}
		}
	}
}
