// Stand-in for Unity's physics queries and camera (Collider, Physics, Ray, RaycastHit, Camera):
// every collider is a sphere of a given radius around its object, enough for the board's ray and
// overlap tests.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public float radius = 0.5f;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public static class Physics
	{
		static List<Collider> Live()
		{
			List<Collider> list = new List<Collider>();
			foreach(GameObject g in Engine.All())
				foreach(Collider c in g.GetComponents<Collider>()) if(c.enabled && g.activeInHierarchy) list.Add(c);
			return list;
		}

		static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		/// <summary>The nearest enabled collider on the ray (the direction has length 1).</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach(Collider c in Live())
			{
				Vector3 d = c.transform.position - ray.origin;
				float along = Dot(d, ray.direction);
				if(along < 0 || Dot(d, d) - along * along > c.radius * c.radius || along >= best) continue;
				best = along;
				hitInfo.transform = c.transform;
			}
			return hitInfo.transform != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> list = new List<Collider>();
			foreach(Collider c in Live())
			{
				Vector3 d = c.transform.position - position;
				if(Dot(d, d) <= (radius + c.radius) * (radius + c.radius)) list.Add(c);
			}
			return list.ToArray();
		}
	}

	/// <summary>An orthographic camera looking along +z: a screen point is a world point.</summary>
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach(GameObject g in Engine.All()) if(g.activeInHierarchy && g.GetComponent<Camera>() != null) return g.GetComponent<Camera>();
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(new Vector3(position.x, position.y, -1000), new Vector3(0, 0, 1));
		}
	}
}
