// Plain stand-in for the Unity engine (namespace UnityEngine), not the real one:
// axis-aligned box physics. Colliders are boxes (rotation ignored); a CharacterController moves
// and stops against solid boxes; rigidbodies fall and slide; triggers report overlaps with a
// moving side (a rigidbody or a controller); rays hit the nearest box.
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

		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore)
		{
			if (ignore) { ignored.Add(Tuple.Create(a, b)); ignored.Add(Tuple.Create(b, a)); }
			else { ignored.Remove(Tuple.Create(a, b)); ignored.Remove(Tuple.Create(b, a)); }
		}

		static IEnumerable<Collider> Colliders() { return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToList(); }

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin, amax, bmin, bmax;
			a.Bounds(out amin, out amax); b.Bounds(out bmin, out bmax);
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}

		// Moves a collider's object axis by axis (y, x, z), stopping at the faces of solid boxes it
		// did not already overlap.
		internal static CollisionFlags Sweep(Collider mover, Vector3 motion, List<ControllerColliderHit> hits)
		{
			CollisionFlags flags = CollisionFlags.None;
			List<Collider> solids = Colliders().Where(c => c != mover && !c.isTrigger && !ignored.Contains(Tuple.Create(mover, c)) && c.transform != mover.transform && !Overlap(mover, c)).ToList();
			foreach (int axis in new[] { 1, 0, 2 })
			{
				float delta = axis == 0 ? motion.x : axis == 1 ? motion.y : motion.z;
				if (delta == 0) continue;
				Vector3 step = Vector3.zero;
				if (axis == 0) step.x = delta; else if (axis == 1) step.y = delta; else step.z = delta;
				mover.transform.position = mover.transform.position + step;
				foreach (Collider c in solids)
				{
					if (!Overlap(mover, c)) continue;
					Vector3 mmin, mmax, cmin, cmax;
					mover.Bounds(out mmin, out mmax); c.Bounds(out cmin, out cmax);
					float back = delta > 0 ? Get(cmin, axis) - Get(mmax, axis) : Get(cmax, axis) - Get(mmin, axis);
					Vector3 fix = Vector3.zero;
					if (axis == 0) fix.x = back; else if (axis == 1) fix.y = back; else fix.z = back;
					mover.transform.position = mover.transform.position + fix;
					flags |= axis != 1 ? CollisionFlags.Sides : delta > 0 ? CollisionFlags.Above : CollisionFlags.Below;
					Vector3 normal = Vector3.zero;
					if (axis == 0) normal.x = -Math.Sign(delta); else if (axis == 1) normal.y = -Math.Sign(delta); else normal.z = -Math.Sign(delta);
					hits.Add(new ControllerColliderHit { collider = c, normal = normal, point = mover.transform.position - Vector3.Scale(normal, (mmax - mmin) / 2) });
				}
			}
			return flags;
		}

		static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

		// Once a frame: rigidbodies move, then trigger overlaps are reported.
		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Host.objects.Where(g => g.activeInHierarchy).Select(g => g.rigidbody).Where(r => r != null && !r.isKinematic).ToList())
			{
				if (body.useGravity) body.velocity = body.velocity + gravity * dt;
				Collider own = body.collider;
				if (own == null || own.isTrigger) { body.transform.position = body.transform.position + body.velocity * dt; continue; }
				List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
				Sweep(own, body.velocity * dt, hits);
				foreach (ControllerColliderHit hit in hits)
				{
					if (hit.normal.x != 0) body.velocity.x = 0;
					if (hit.normal.y != 0) body.velocity.y = 0;
					if (hit.normal.z != 0) body.velocity.z = 0;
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

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = distance;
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
