// Stand-in for UnityEngine's Camera, Physics, BoxCollider and LayerMask: an orthographic camera and
// rays cast straight into the screen, hitting boxes in x and y.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>
		/// Returns any Camera found, unlike Unity, which needs the MainCamera tag.
		/// </summary>
		public static Camera main
		{
			get { return Object.FindObjectOfType<Camera>(); }
		}

		float unitsPerPixel
		{
			get { return 2 * orthographicSize / Screen.height; }
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 eye = transform.position;
			Vector3 origin = new Vector3(eye.x + (position.x - Screen.width / 2f) * unitsPerPixel, eye.y + (position.y - Screen.height / 2f) * unitsPerPixel, eye.z);
			return new Ray(origin);
		}

		// Host: the screen point (pixels, y up) where a world point is seen.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3((position.x - eye.x) / unitsPerPixel + Screen.width / 2f, (position.y - eye.y) / unitsPerPixel + Screen.height / 2f, position.z - eye.z);
		}
	}

	// A ray straight into the screen from its origin.
	public struct Ray
	{
		public Vector3 origin;

		public Ray(Vector3 origin)
		{
			this.origin = origin;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal bool Contains(float x, float y)
		{
			Transform t = transform;
			return System.Math.Abs(x - t.position.x) <= size.x * t.localScale.x / 2 && System.Math.Abs(y - t.position.y) <= size.y * t.localScale.y / 2;
		}
	}

	public static class Physics
	{
		/// <summary>
		/// distance is ignored here, unlike Unity, which misses colliders beyond it.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			hit.collider = Object.FindObjectsOfType<BoxCollider>()
				.Where(b => (layerMask & (1 << b.gameObject.layer)) != 0 && b.Contains(ray.origin.x, ray.origin.y))
				.OrderBy(b => b.transform.position.z)
				.FirstOrDefault();
			return hit.collider != null;
		}
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string>();
		int value;

		/// <summary>
		/// An unknown name is added and gets a new layer from 8 up, unlike Unity, which returns -1.
		/// </summary>
		public static int NameToLayer(string name)
		{
			if (!names.Contains(name))
				names.Add(name);
			return 8 + names.IndexOf(name);
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.value;
		}

		public static implicit operator LayerMask(int value)
		{
			LayerMask mask = new LayerMask();
			mask.value = value;
			return mask;
		}
	}
}
