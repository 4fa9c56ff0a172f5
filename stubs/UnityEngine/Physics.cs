// Stand-in for the Unity engine: a plain orthographic camera (one screen pixel to one world unit,
// looking along +z) and ray casts against box colliders.
using System;

namespace UnityEngine {

	public class Camera : Component {
		public static Camera main {
			get {
				foreach (GameObject o in Engine.scene)
					foreach (Component c in o.components)
						if (o.active && c is Camera)
							return (Camera)c;
				return null;
			}
		}

		public Ray ScreenPointToRay (Vector3 position) {
			return new Ray(transform.position + new Vector3(position.x, position.y, 0), Vector3.forward);
		}
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public Transform transform;
		public Vector3 point;
	}

	public static class Physics {
		// The nearest active object whose box collider (its position, plus and minus half its
		// scale) the ray meets.
		public static bool Raycast (Ray ray, out RaycastHit hit) {
			hit = new RaycastHit();
			float best = float.PositiveInfinity;
			System.Numerics.Vector3 o = ray.origin.n, d = ray.direction.n;
			foreach (GameObject obj in Engine.scene) {
				if (!obj.active || !obj.components.Exists(c => c is BoxCollider))
					continue;
				System.Numerics.Vector3 c = obj.transform.position.n, h = System.Numerics.Vector3.Abs(obj.transform.lossyScale.n) / 2;
				float near = 0, far = float.PositiveInfinity;
				for (int i = 0; i < 3; i++) {
					if (d[i] == 0) {
						if (Math.Abs(o[i] - c[i]) > h[i])
							far = -1;
						continue;
					}
					float t1 = (c[i] - h[i] - o[i]) / d[i], t2 = (c[i] + h[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near < best) {
					best = near;
					hit.transform = obj.transform;
					hit.point = ray.origin + ray.direction * near;
				}
			}
			return hit.transform != null;
		}
	}
}
