// Stand-in for the Unity engine's Collider, BoxCollider, WheelCollider and WheelHit (UnityEngine), written from the game's calls; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A collider registers itself when created; Physics reads the live ones (not destroyed, enabled, object
	/// active in the hierarchy). Only a BoxCollider has a shape for casts and overlaps.
	/// </summary>
	public class Collider : Component
	{
		internal static readonly List<Collider> all = new List<Collider>();

		[SerializeField] bool m_Enabled = true;
		[SerializeField] bool m_IsTrigger;

		public Collider() { all.Add(this); }

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

		internal bool IsLive { get { return this && m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }

		/// <summary>The world axis-aligned box around the shape; false when the collider has no box.</summary>
		internal virtual bool GetWorldBox(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center = Vector3.zero;
		[SerializeField] Vector3 m_Size = Vector3.one;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		/// <summary>The box placed by the transform (position, rotation, world scale), then enclosed in an axis-aligned box.</summary>
		internal override bool GetWorldBox(out Vector3 min, out Vector3 max)
		{
			Transform t = transform;
			Vector3 c = t.TransformPoint(m_Center);
			Vector3 h = Vector3.Scale(t.lossyScale, m_Size) * 0.5f;
			Quaternion r = t.rotation;
			Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
			Vector3 e = new Vector3(
				Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
				Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
				Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
			min = c - e;
			max = c + e;
			return true;
		}
	}

	/// <summary>
	/// The plainest wheel model: full grip, no suspension and no slip (it reports no ground hit). Drive moves the
	/// body the wheels sit under, once each fixed step before the bodies move.
	/// </summary>
	public class WheelCollider : Collider
	{
		[SerializeField] float m_MotorTorque;
		[SerializeField] float m_BrakeTorque;
		[SerializeField] float m_SteerAngle;
		const float Radius = 0.5f;	// Unity's default wheel radius; no caller sets one

		public float motorTorque { get { return m_MotorTorque; } set { m_MotorTorque = value; } }
		public float brakeTorque { get { return m_BrakeTorque; } set { m_BrakeTorque = value; } }
		public float steerAngle { get { return m_SteerAngle; } set { m_SteerAngle = value; } }

		public bool GetGroundHit(out WheelHit hit) { hit = default(WheelHit); return false; }

		/// <summary>
		/// Each live wheel's motor torque / radius pushes the body along its forward and its brake torque / radius
		/// slows it (forces, over the body's mass); the sideways velocity is dropped; the body turns at speed x
		/// tan(steer angle of the front wheels) / wheelbase, front, back and wheelbase taken from the wheels' positions
		/// along the body's forward.
		/// </summary>
		internal static void Drive(Rigidbody body, float dt)
		{
			Transform t = body.transform;
			var wheels = new List<WheelCollider>();
			var along = new List<float>();
			float push = 0f, brake = 0f, back = float.MaxValue, front = float.MinValue;
			foreach (WheelCollider w in body.GetComponentsInChildren<WheelCollider>(false))
			{
				if (!w.IsLive) continue;
				float z = Vector3.Dot(w.transform.position - t.position, t.forward);
				wheels.Add(w);
				along.Add(z);
				back = System.Math.Min(back, z);
				front = System.Math.Max(front, z);
				push += w.m_MotorTorque / Radius;
				brake += Mathf.Abs(w.m_BrakeTorque / Radius);
			}
			if (wheels.Count == 0) return;

			float m = body.mass > 0f ? body.mass : 1f;
			Vector3 v = body.velocity, up = t.up;
			float speed = Mathf.MoveTowards(Vector3.Dot(v, t.forward) + push / m * dt, 0f, brake / m * dt);
			float wheelbase = front - back, steer = 0f;
			int steering = 0;
			for (int i = 0; i < wheels.Count; i++)
				if (along[i] > back + wheelbase / 2f) { steer += wheels[i].m_SteerAngle; steering++; }
			if (steering > 0 && wheelbase > 1e-3f)
			{
				double turn = speed * System.Math.Tan(steer / steering * System.Math.PI / 180.0) / wheelbase * dt;
				t.rotation = Quaternion.AngleAxis((float)turn * Mathf.Rad2Deg, up) * t.rotation;
			}
			body.velocity = t.forward * speed + up * Vector3.Dot(v, up);
		}
	}

	public struct WheelHit
	{
		public float sidewaysSlip { get; set; }
	}
}
