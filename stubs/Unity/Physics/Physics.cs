// Stand-in for the Unity engine's Physics, RaycastHit, LayerMask and Collision (UnityEngine), written from the game's calls; not Unity's code.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Plain physics: box colliders are world axis-aligned boxes; casts hit the nearest live box on the mask
	/// (triggers included, a box holding the cast's origin is not hit); each fixed step drives the bodies on wheel
	/// colliders and integrates the bodies, then sends trigger and collision enter/exit for pairs of overlapping
	/// boxes where one side has a Rigidbody.
	/// There is no collision response.
	/// </summary>
	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);
		static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		struct Pair { public Collider a, b; }
		sealed class PairComparer : IEqualityComparer<Pair>
		{
			public bool Equals(Pair p, Pair q)
			{
				return ReferenceEquals(p.a, q.a) && ReferenceEquals(p.b, q.b) || ReferenceEquals(p.a, q.b) && ReferenceEquals(p.b, q.a);
			}
			public int GetHashCode(Pair p) { return RuntimeHelpers.GetHashCode(p.a) ^ RuntimeHelpers.GetHashCode(p.b); }
		}
		struct Shape { public Collider c; public Rigidbody rb; public Vector3 min, max; }

		// Overlapping pairs of the last step; the value says whether the pair is a trigger pair.
		static Dictionary<Pair, bool> pairs = new Dictionary<Pair, bool>(new PairComparer());

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Cast(origin, direction, maxDistance, DefaultRaycastLayers, out hitInfo);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(origin, direction, maxDistance, layerMask, out hitInfo);
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Cast(start, end - start, (end - start).magnitude, layerMask, out hitInfo);
		}

		static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			float len = direction.magnitude;
			if (len < 1e-6f) return false;
			Vector3 dir = direction / len;
			bool found = false;
			foreach (Collider c in Collider.all)
			{
				Vector3 min, max;
				if (!c.IsLive || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.GetWorldBox(out min, out max)) continue;
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Mathf.Abs(dir[i]) < 1e-8f) { miss = origin[i] < min[i] || origin[i] > max[i]; continue; }
					float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > tmin) { tmin = t1; axis = i; }
					if (t2 < tmax) tmax = t2;
				}
				if (miss || axis < 0 || tmin > tmax || tmin < 0f || tmin > maxDistance || found && tmin >= hit.distance) continue;
				hit = new RaycastHit { distance = tmin, collider = c };
				found = true;
			}
			return found;
		}

		/// <summary>
		/// Called by the player loop once per fixed step, after every FixedUpdate: drives the bodies on wheels
		/// (WheelCollider.Drive) and moves them, then sends OnTriggerEnter/OnTriggerExit(Collider) or
		/// OnCollisionEnter/OnCollisionExit(Collision) to both sides of each pair that starts or stops overlapping
		/// (to the collider's object and, if different, its body's).
		/// A pair whose collider is destroyed, disabled or inactive is dropped without an exit.
		/// </summary>
		internal static void Internal_FixedStep(float dt)
		{
			Rigidbody.all.RemoveAll(r => !r);
			Collider.all.RemoveAll(c => !c);
			foreach (Rigidbody rb in Rigidbody.all.ToArray())
				if (rb.IsLive)
				{
					WheelCollider.Drive(rb, dt);
					rb.Step(dt, gravity);
				}

			var shapes = new List<Shape>();
			foreach (Collider c in Collider.all)
			{
				Vector3 min, max;
				if (!c.IsLive || !c.GetWorldBox(out min, out max)) continue;
				Rigidbody rb = c.GetComponentInParent<Rigidbody>();
				shapes.Add(new Shape { c = c, rb = rb ? rb : null, min = min, max = max });
			}

			var now = new Dictionary<Pair, bool>(new PairComparer());
			for (int i = 0; i < shapes.Count; i++)
			{
				Shape s = shapes[i];
				if (s.rb == null) continue;
				for (int j = 0; j < shapes.Count; j++)
				{
					Shape o = shapes[j];
					if (j == i || o.rb != null && j < i || ReferenceEquals(o.rb, s.rb)) continue;
					if (s.min.x < o.max.x && o.min.x < s.max.x && s.min.y < o.max.y && o.min.y < s.max.y && s.min.z < o.max.z && o.min.z < s.max.z)
						now[new Pair { a = s.c, b = o.c }] = s.c.isTrigger || o.c.isTrigger;
				}
			}

			var exits = new List<KeyValuePair<Pair, bool>>();
			foreach (var p in pairs)
				if (!now.ContainsKey(p.Key) && p.Key.a.IsLive && p.Key.b.IsLive) exits.Add(p);
			var enters = new List<KeyValuePair<Pair, bool>>();
			foreach (var p in now)
				if (!pairs.ContainsKey(p.Key)) enters.Add(p);
			pairs = now;

			foreach (var p in exits) Send(p.Key, p.Value, false);
			foreach (var p in enters) Send(p.Key, p.Value, true);
		}

		static void Send(Pair p, bool trigger, bool enter)
		{
			string msg = trigger ? (enter ? "OnTriggerEnter" : "OnTriggerExit") : (enter ? "OnCollisionEnter" : "OnCollisionExit");
			Rigidbody ra = p.a.GetComponentInParent<Rigidbody>(), rb = p.b.GetComponentInParent<Rigidbody>();
			Vector3 va = ra ? ra.stepVelocity : Vector3.zero, vb = rb ? rb.stepVelocity : Vector3.zero;
			SendTo(p.a, ra, msg, trigger ? (object)p.b : new Collision(p.b, rb, vb - va));
			SendTo(p.b, rb, msg, trigger ? (object)p.a : new Collision(p.a, ra, va - vb));
		}

		static void SendTo(Collider self, Rigidbody body, string msg, object arg)
		{
			if (!self || self.gameObject == null) return;
			GameObject go = self.gameObject;
			go.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
			if (body && body.gameObject != go) body.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Forgets every collider, body and overlapping pair (for UnityHost.Reset).</summary>
		internal static void Reset()
		{
			Collider.all.Clear();
			Rigidbody.all.Clear();
			pairs.Clear();
		}
	}

	public struct RaycastHit
	{
		public float distance { get; set; }
		public Collider collider { get; set; }
	}

	public struct LayerMask
	{
		[SerializeField] int m_Mask;

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }
	}

	/// <summary>What one side of a collision pair is told about the other side.</summary>
	public class Collision
	{
		readonly Collider other;
		readonly Rigidbody otherBody;
		readonly Vector3 relVelocity;

		internal Collision(Collider other, Rigidbody otherBody, Vector3 relativeVelocity)
		{
			this.other = other;
			this.otherBody = otherBody;
			relVelocity = relativeVelocity;
		}

		public Collider collider { get { return other; } }
		/// <summary>The other side's body object if it has a Rigidbody, else its collider's object.</summary>
		public GameObject gameObject { get { return otherBody ? otherBody.gameObject : other.gameObject; } }
		public Vector3 relativeVelocity { get { return relVelocity; } }
	}
}
