// Plain stand-in for the Unity engine (namespace UnityEngine), not the real one:
// axis-aligned box physics. Colliders are boxes (rotation ignored); a CharacterController moves
// and stops at the first solid box on its way; rigidbodies fall and slide, slowed by friction on
// what they rest on; triggers report overlaps with a moving side (a rigidbody or a controller);
// rays hit the nearest box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Collider : Component
	{
		bool isEnabled = true;
		public bool isTrigger;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public Rigidbody attachedRigidbody { get { for (Transform t = transform; t != null; t = t.parent) if (t.rigidbody) return t.rigidbody; return null; } }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		internal bool Live { get { return !destroyed && isEnabled && gameObject.activeInHierarchy; } }
		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			Vector3 c = transform.position + Vector3.Scale(transform.lossyScale, LocalCenter), h = Vector3.Scale(s, LocalSize) / 2;
			min = c - h; max = c + h;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public Vector3 velocity;
		public bool isGrounded;
		public CollisionFlags collisionFlags;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2, height, radius * 2); } }

		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 before = transform.position;
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			collisionFlags = Physics.Sweep(this, motion, hits);
			isGrounded = (collisionFlags & CollisionFlags.Below) != 0;
			velocity = Time.deltaTime > 0 ? (transform.position - before) / Time.deltaTime : Vector3.zero;
			foreach (ControllerColliderHit hit in hits)
			{
				hit.controller = this;
				hit.moveDirection = motion.normalized;
				SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
			}
			return collisionFlags;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		/// <summary>
		/// Unity gives the transform of the hit collider's attached rigidbody when there is one,
		/// and the collider's only otherwise; this stub always gives the collider's, so a hit on a
		/// child collider under a rigidbody gives the child.
		/// </summary>
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public class ControllerColliderHit
	{
		public CharacterController controller;
		public Collider collider;
		public Vector3 point, normal, moveDirection;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<Tuple<Collider, Collider>> ignored = new HashSet<Tuple<Collider, Collider>>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		internal static void Reset() { ignored.Clear(); touching.Clear(); }

		/// <summary>
		/// Unity's IgnoreCollision takes a third argument that can turn the ignoring off again;
		/// here a pair, once added, stays ignored until Reset clears the set.
		/// </summary>
		public static void IgnoreCollision(Collider a, Collider b) { ignored.Add(Tuple.Create(a, b)); ignored.Add(Tuple.Create(b, a)); }

		static IEnumerable<Collider> Colliders() { return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToList(); }

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin, amax, bmin, bmax;
			a.Bounds(out amin, out amax); b.Bounds(out bmin, out bmax);
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}

		// Moves a collider's object axis by axis (y, x, z), stopping at the nearest face of a solid box on
		// its path. A box it is less than half inside, on the side it moves to, holds it at that face.
		internal static CollisionFlags Sweep(Collider mover, Vector3 motion, List<ControllerColliderHit> hits)
		{
			CollisionFlags flags = CollisionFlags.None;
			List<Collider> solids = Colliders().Where(c => c != mover && !c.isTrigger && !ignored.Contains(Tuple.Create(mover, c)) && c.transform != mover.transform).ToList();
			foreach (int axis in new[] { 1, 0, 2 })
			{
				float delta = Get(motion, axis);
				if (delta == 0) continue;
				Dictionary<Collider, float> reach = solids.ToDictionary(c => c, c => Reach(mover, c, axis, delta));
				float move = Math.Min(Math.Abs(delta), reach.Values.DefaultIfEmpty(float.PositiveInfinity).Min());
				Vector3 step = Vector3.zero, normal = Vector3.zero;
				if (axis == 0) { step.x = Math.Sign(delta) * move; normal.x = -Math.Sign(delta); }
				else if (axis == 1) { step.y = Math.Sign(delta) * move; normal.y = -Math.Sign(delta); }
				else { step.z = Math.Sign(delta) * move; normal.z = -Math.Sign(delta); }
				mover.transform.position = mover.transform.position + step;
				Vector3 mmin, mmax;
				mover.Bounds(out mmin, out mmax);
				foreach (Collider c in solids.Where(c => reach[c] < Math.Abs(delta) && reach[c] <= move + 1e-4f))
				{
					flags |= axis != 1 ? CollisionFlags.Sides : delta > 0 ? CollisionFlags.Above : CollisionFlags.Below;
					hits.Add(new ControllerColliderHit { collider = c, normal = normal, point = mover.transform.position - Vector3.Scale(normal, (mmax - mmin) / 2) });
				}
			}
			return flags;
		}

		// How far the mover can go along the axis before its face meets the box: infinite when the box is
		// not across its path or the mover's centre is past the box's near face.
		static float Reach(Collider mover, Collider c, int axis, float delta)
		{
			Vector3 mmin, mmax, cmin, cmax;
			mover.Bounds(out mmin, out mmax); c.Bounds(out cmin, out cmax);
			for (int other = 0; other < 3; other++)
				if (other != axis && (Get(mmin, other) >= Get(cmax, other) - 1e-4f || Get(cmin, other) >= Get(mmax, other) - 1e-4f)) return float.PositiveInfinity;
			float centre = (Get(mmin, axis) + Get(mmax, axis)) / 2;
			if (delta > 0) return centre <= Get(cmin, axis) ? Get(cmin, axis) - Get(mmax, axis) : float.PositiveInfinity;
			return centre >= Get(cmax, axis) ? Get(mmin, axis) - Get(cmax, axis) : float.PositiveInfinity;
		}

		static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

		// Once a frame: rigidbodies move, then trigger overlaps are reported.
		internal static void Step(float dt)
		{
			// Unity steps physics at its fixed time step, which can be zero or several times in
			// one frame; this stub moves bodies only when Step is called, and by the dt it is
			// given.
			foreach (Rigidbody body in Host.objects.Where(g => g.activeInHierarchy).Select(g => g.rigidbody).Where(r => r != null && !r.isKinematic).ToList())
			{
				if (body.useGravity) body.velocity = body.velocity + gravity * dt;
				Collider own = body.collider;
				if (own == null || own.isTrigger) { body.transform.position = body.transform.position + body.velocity * dt; continue; }
				List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
				Sweep(own, body.velocity * dt, hits);
				// Unlike Unity, contacts between two solid colliders here only zero the blocked
				// parts of the velocity; this method sends no OnCollisionEnter, OnCollisionStay or
				// OnCollisionExit message.
				foreach (ControllerColliderHit hit in hits)
				{
					if (hit.normal.x != 0) body.velocity.x = 0;
					if (hit.normal.y != 0) body.velocity.y = 0;
					if (hit.normal.z != 0) body.velocity.z = 0;
				}
				// Resting on a solid, it slides slower by friction times gravity each second (Unity's
				// default dynamic friction, 0.6), down to a stop.
				if (hits.Any(h => h.normal.y > 0))
				{
					Vector3 slide = new Vector3(body.velocity.x, 0, body.velocity.z);
					float speed = slide.magnitude, slower = Math.Max(0, speed - 0.6f * gravity.magnitude * dt);
					if (speed > 0) { body.velocity.x = slide.x / speed * slower; body.velocity.z = slide.z / speed * slower; }
				}
			}
			List<Collider> all = Colliders().ToList();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					if (!Moves(a) && !Moves(b)) continue;
					if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
					if (ignored.Contains(Tuple.Create(a, b)) || !Overlap(a, b)) continue;
					now.Add(Tuple.Create(a, b));
				}
			foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Tell(pair, "OnTriggerExit");
			foreach (var pair in now) Tell(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			touching = now;
		}

		static bool Moves(Collider c) { return c is CharacterController || c.attachedRigidbody != null; }

		static void Tell(Tuple<Collider, Collider> pair, string message)
		{
			Send(pair.Item1, pair.Item2, message);
			Send(pair.Item2, pair.Item1, message);
		}

		static void Send(Collider to, Collider other, string message)
		{
			if (!to.Live || !other.Live) return;
			to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = to.attachedRigidbody;
			if (body != null && body.gameObject != to.gameObject) body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = float.PositiveInfinity;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				Vector3 min, max;
				c.Bounds(out min, out max);
				float enter = 0, exit = float.PositiveInfinity;
				int enterAxis = -1;
				bool inside = true;
				for (int axis = 0; axis < 3; axis++)
				{
					float o = Get(origin, axis), dir = Get(d, axis), lo = Get(min, axis), hi = Get(max, axis);
					if (o <= lo || o >= hi) inside = false;
					if (Math.Abs(dir) < 1e-8f) { if (o < lo || o > hi) { exit = -1; break; } continue; }
					float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > enter) { enter = t1; enterAxis = axis; }
					exit = Math.Min(exit, t2);
				}
				if (inside || exit < enter || enterAxis < 0 || enter > best) continue;
				best = enter; found = true;
				Vector3 normal = Vector3.zero;
				if (enterAxis == 0) normal.x = -Math.Sign(d.x); else if (enterAxis == 1) normal.y = -Math.Sign(d.y); else normal.z = -Math.Sign(d.z);
				hitInfo = new RaycastHit { collider = c, distance = enter, point = origin + d * enter, normal = normal };
			}
			return found;
		}
	}
}
