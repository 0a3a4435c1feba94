// Stand-in for UnityEngine's physics (engine not available here): Rigidbody falling under gravity, box overlaps as OnCollisionEnter.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Impulse = 1 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;

		/// <summary>Impulse: velocity changes by force / mass at once.</summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += force / mass;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		/// <summary>World box: around the world position, size times the lossy scale (rotation ignored).</summary>
		internal void bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			Vector3 h = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2f;
			min = transform.position - h;
			max = transform.position + h;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

		/// <summary>
		/// One step: moves every active Rigidbody under gravity, then sends OnCollisionEnter to both objects
		/// when a Rigidbody's enabled BoxCollider first overlaps another enabled BoxCollider (again only after they separated).
		/// </summary>
		public static void Simulate(float dt)
		{
			Rigidbody[] bodies = Object.FindObjectsOfType<Rigidbody>();
			foreach (Rigidbody rb in bodies)
			{
				rb.velocity += gravity * dt;
				rb.transform.position += rb.velocity * dt;
			}
			if (bodies.Length == 0) { touching.Clear(); return; }

			BoxCollider[] boxes = Object.FindObjectsOfType<BoxCollider>();
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			var hits = new List<(BoxCollider, BoxCollider)>();
			foreach (Rigidbody rb in bodies)
			{
				BoxCollider a = rb.GetComponent<BoxCollider>();
				if (a == null || !a.enabled) continue;
				Vector3 aMin, aMax;
				a.bounds(out aMin, out aMax);
				foreach (BoxCollider b in boxes)
				{
					if (b == a || !b.enabled || b.gameObject == a.gameObject) continue;
					if (now.Contains((b, a))) continue;
					Vector3 bMin, bMax;
					b.bounds(out bMin, out bMax);
					if (aMax.x < bMin.x || bMax.x < aMin.x || aMax.y < bMin.y || bMax.y < aMin.y || aMax.z < bMin.z || bMax.z < aMin.z) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b)) && !touching.Contains((b, a))) hits.Add((a, b));
				}
			}
			touching = now;
			foreach (var (a, b) in hits)
			{
				if (a == null || b == null) continue;
				a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject }, SendMessageOptions.DontRequireReceiver);
				if (a != null && b != null) b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject }, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
