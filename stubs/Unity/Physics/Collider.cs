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

	/// <summary>Keeps the values the car scripts set; there is no wheel physics, so it never touches ground.</summary>
	public class WheelCollider : Collider
	{
		[SerializeField] float m_MotorTorque;
		[SerializeField] float m_BrakeTorque;
		[SerializeField] float m_SteerAngle;

		public float motorTorque { get { return m_MotorTorque; } set { m_MotorTorque = value; } }
		public float brakeTorque { get { return m_BrakeTorque; } set { m_BrakeTorque = value; } }
		public float steerAngle { get { return m_SteerAngle; } set { m_SteerAngle = value; } }

		public bool GetGroundHit(out WheelHit hit) { hit = default(WheelHit); return false; }
	}

	public struct WheelHit
	{
		public float sidewaysSlip { get; set; }
	}
}
