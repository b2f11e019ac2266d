/*
 * Stand-in for the Unity engine (not the engine itself): plain physics. Each step moves every
 * Rigidbody by its velocity (no gravity, no ground); sphere colliders that begin to overlap send
 * OnCollisionEnter, or OnTriggerEnter and later OnTriggerExit where either is a trigger.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct ContactPoint
	{
		public Vector3 normal;
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		public GameObject gameObject;

		internal Collision (Collider self, Collider other)
		{
			Rigidbody a = self.attachedRigidbody, b = other.attachedRigidbody;
			relativeVelocity = (a ? a.velocity : Vector3.zero) - (b ? b.velocity : Vector3.zero);
			contacts = new ContactPoint[] { new ContactPoint { normal = (self.transform.position - other.transform.position).normalized } };
			gameObject = b ? b.gameObject : other.gameObject;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class Physics
	{
		static List<KeyValuePair<Collider, Collider>> touching = new List<KeyValuePair<Collider, Collider>> ();
		static List<KeyValuePair<Collider, Collider>> ignored = new List<KeyValuePair<Collider, Collider>> ();

		internal static void Clear ()
		{
			touching.Clear ();
			ignored.Clear ();
		}

		public static void IgnoreCollision (Collider collider1, Collider collider2)
		{
			ignored.Add (new KeyValuePair<Collider, Collider> (collider1, collider2));
		}

		// The pair is a and b, in either order.
		static bool Pair (KeyValuePair<Collider, Collider> p, Collider a, Collider b)
		{
			return (p.Key == a && p.Value == b) || (p.Key == b && p.Value == a);
		}

		static bool Holds (List<KeyValuePair<Collider, Collider>> pairs, Collider a, Collider b)
		{
			return pairs.Exists (p => Pair (p, a, b));
		}

		static List<Collider> Colliders ()
		{
			return Scene.Components (typeof(Collider)).ConvertAll (c => (Collider)c).FindAll (c => c.enabled);
		}

		internal static void Step ()
		{
			foreach (GameObject go in Scene.Active ()) {
				Rigidbody rb = go.rigidbody;
				// Bodies only move by their velocity: contacts neither push them apart nor change
				// any velocity, unlike the engine's solver.
				if (rb) rb.position = rb.position + rb.velocity * Time.fixedDeltaTime;
			}
			List<Collider> all = Colliders ();
			touching.RemoveAll (p => !all.Contains (p.Key) || !all.Contains (p.Value));
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((!ra && !rb) || ra == rb || Holds (ignored, a, b) || a.destroyed || b.destroyed) continue;
					bool overlap = Vector3.Distance (a.transform.position, b.transform.position) < a.radius + b.radius;
					bool was = Holds (touching, a, b);
					bool trigger = a.isTrigger || b.isTrigger;
					if (overlap && !was) {
						touching.Add (new KeyValuePair<Collider, Collider> (a, b));
						if (trigger) {
							Notify (a, "OnTriggerEnter", b);
							Notify (b, "OnTriggerEnter", a);
						} else {
							Collision ca = new Collision (a, b), cb = new Collision (b, a);
							Notify (a, "OnCollisionEnter", ca);
							Notify (b, "OnCollisionEnter", cb);
						}
					} else if (!overlap && was) {
						touching.RemoveAll (p => Pair (p, a, b));
						if (trigger) {
							Notify (a, "OnTriggerExit", b);
							Notify (b, "OnTriggerExit", a);
						}
					}
				}
		}

		// The collider's object hears of it, and so does the object that holds its Rigidbody.
		static void Notify (Collider c, string message, object info)
		{
			Scene.Send (c.gameObject, message, info);
			Rigidbody rb = c.attachedRigidbody;
			if (rb && rb.gameObject != c.gameObject) Scene.Send (rb.gameObject, message, info);
		}

		// The nearest collider that the ray enters within the distance.
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit ();
			float best = distance;
			bool hit = false;
			foreach (Collider c in Colliders ()) {
				Vector3 oc = ray.origin - c.transform.position;
				float b = Vector3.Dot (oc, ray.direction), q = Vector3.Dot (oc, oc) - c.radius * c.radius;
				if (q <= 0 || b * b - q < 0) continue;
				float t = -b - (float)Math.Sqrt (b * b - q);
				if (t < 0 || t > best) continue;
				best = t;
				hit = true;
				hitInfo.point = ray.GetPoint (t);
			}
			return hit;
		}
	}
}
