// Stand-in for the Unity engine's Rigidbody and ForceMode (UnityEngine), written from the game's calls; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1 }

	/// <summary>
	/// Forces, MovePosition and MoveRotation take effect at the next physics step (Physics.Internal_FixedStep),
	/// which moves the body's transform; position and rotation read and write the transform directly.
	/// </summary>
	public class Rigidbody : Component
	{
		internal static readonly List<Rigidbody> all = new List<Rigidbody>();

		[SerializeField] float m_Mass = 1f;
		[SerializeField] float m_Drag;
		[SerializeField] float m_AngularDrag = 0.05f;
		[SerializeField] bool m_UseGravity = true;
		[SerializeField] bool m_IsKinematic;
		[SerializeField] Vector3 m_CenterOfMass;

		Vector3 vel, angVel;
		Vector3 accel, deltaV, angAccel, deltaAngV;
		bool hasMovePos, hasMoveRot;
		Vector3 movePos;
		Quaternion moveRot;

		/// <summary>The body's motion over the last physics step, divided by the step (used for Collision.relativeVelocity).</summary>
		internal Vector3 stepVelocity;

		public Rigidbody() { all.Add(this); }

		public Vector3 velocity { get { return vel; } set { vel = value; } }
		public float mass { get { return m_Mass; } set { m_Mass = value; } }
		public float drag { get { return m_Drag; } set { m_Drag = value; } }
		public float angularDrag { get { return m_AngularDrag; } set { m_AngularDrag = value; } }
		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
		public Vector3 centerOfMass { get { return m_CenterOfMass; } set { m_CenterOfMass = value; } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void MovePosition(Vector3 target) { hasMovePos = true; movePos = target; }
		public void MoveRotation(Quaternion target) { hasMoveRot = true; moveRot = target; }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) { Add(force, mode, ref accel, ref deltaV); }
		/// <summary>No inertia tensor: a torque acts like a force on the angular velocity (mass stands in for inertia).</summary>
		public void AddTorque(Vector3 torque, ForceMode mode) { Add(torque, mode, ref angAccel, ref deltaAngV); }

		void Add(Vector3 v, ForceMode mode, ref Vector3 acc, ref Vector3 dv)
		{
			float m = m_Mass > 0f ? m_Mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: acc += v / m; break;
				case ForceMode.Acceleration: acc += v; break;
				case ForceMode.Impulse: dv += v / m; break;
				default: dv += v; break;
			}
		}

		internal bool IsLive { get { return this && gameObject != null && gameObject.activeInHierarchy; } }

		/// <summary>One physics step: velocities from forces, gravity and drag; the transform moved by them or by MovePosition/MoveRotation.</summary>
		internal void Step(float dt, Vector3 gravity)
		{
			Transform t = transform;
			Vector3 start = t.position;
			if (!m_IsKinematic)
			{
				vel += accel * dt + deltaV;
				if (m_UseGravity) vel += gravity * dt;
				vel *= Mathf.Clamp01(1f - m_Drag * dt);
				angVel += angAccel * dt + deltaAngV;
				angVel *= Mathf.Clamp01(1f - m_AngularDrag * dt);
				if (!hasMovePos) t.position = start + vel * dt;
				float w = angVel.magnitude;
				if (!hasMoveRot && w > 0f) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angVel / w) * t.rotation;
			}
			if (hasMovePos) t.position = movePos;
			if (hasMoveRot) t.rotation = moveRot;
			stepVelocity = dt > 0f ? (t.position - start) / dt : Vector3.zero;
			accel = deltaV = angAccel = deltaAngV = Vector3.zero;
			hasMovePos = hasMoveRot = false;
		}
	}
}
