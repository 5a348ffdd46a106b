// Stands in for Camera, rays and Physics: an orthographic camera over Screen's pixels, and box colliders hit along +z.

namespace UnityEngine {
	public class Camera : Behaviour {
		public bool orthographic = true;
		public float orthographicSize = 5;

		/// The first active enabled camera named "Main Camera", else the first active enabled camera.
		public static Camera main {
			get {
				Camera first = null;
				foreach(Camera c in FindObjectsOfType(typeof(Camera))) {
					if(!c.isActiveAndEnabled) continue;
					if(c.name == "Main Camera") return c;
					if(first == null) first = c;
				}
				return first;
			}
		}

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		float UnitsPerPixel { get { return 2 * orthographicSize / pixelHeight; } }

		public Vector3 ScreenToWorldPoint(Vector3 v) {
			Vector3 c = transform.position;
			float k = UnitsPerPixel;
			return new Vector3(c.x + (v.x - pixelWidth / 2f) * k, c.y + (v.y - pixelHeight / 2f) * k, c.z + v.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w) {
			Vector3 c = transform.position;
			float k = UnitsPerPixel;
			return new Vector3((w.x - c.x) / k + pixelWidth / 2f, (w.y - c.y) / k + pixelHeight / 2f, w.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 v) {
			Vector3 p = ScreenToWorldPoint(v);
			return new Ray(new Vector3(p.x, p.y, transform.position.z), new Vector3(0, 0, 1));
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public class BoxCollider : Component {
		public Vector3 size = Vector3.one;
	}

	public static class Physics {
		/// Hits the nearest active BoxCollider whose world box holds the ray's x,y, looking along +z from its origin.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = default(RaycastHit);
			float best = float.MaxValue;
			foreach(BoxCollider b in Object.FindObjectsOfType(typeof(BoxCollider))) {
				Vector3 s = b.transform.lossyScale, p = b.transform.position;
				float hx = System.Math.Abs(b.size.x * s.x) / 2, hy = System.Math.Abs(b.size.y * s.y) / 2, hz = System.Math.Abs(b.size.z * s.z) / 2;
				if(System.Math.Abs(ray.origin.x - p.x) > hx || System.Math.Abs(ray.origin.y - p.y) > hy || p.z + hz < ray.origin.z) continue;
				float d = System.Math.Max(0, p.z - hz - ray.origin.z);
				if(d > maxDistance || d >= best) continue;
				best = d;
				hitInfo = new RaycastHit { transform = b.transform };
			}
			return hitInfo.transform != null;
		}
	}
}
