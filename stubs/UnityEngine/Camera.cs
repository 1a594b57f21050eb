// Stand-in for Unity's camera, physics and audio components: a plain perspective projection,
// rays against box colliders, and sources that only record their state.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;

		/// <summary>
		/// The first active camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach(GameObject go in GameObject.scene)
				{
					Camera c = go.GetComponent<Camera>();
					if(c != null && go.tag == "MainCamera" && go.activeInHierarchy)
					{
						return c;
					}
				}
				return null;
			}
		}

		public int pixelWidth
		{
			get { return Screen.width; }
		}

		public int pixelHeight
		{
			get { return Screen.height; }
		}

		/// <summary>
		/// Half the view's height at depth 1.
		/// </summary>
		float halfHeight
		{
			get { return Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2); }
		}

		float aspect
		{
			get { return (float)pixelWidth / pixelHeight; }
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = v.z * halfHeight;
			return transform.position + transform.rotation * new Vector3((v.x * 2 - 1) * h * aspect, (v.y * 2 - 1) * h, v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = local.z * halfHeight;
			return new Vector3(local.x / (h * aspect) / 2 + 0.5f, local.y / h / 2 + 0.5f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 p)
		{
			return new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);
		}

		/// <summary>
		/// A ray from the near plane through the screen point.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 v = ScreenToViewportPoint(p);
			Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(near, near - transform.position);
		}
	}

	public class BoxCollider : Component
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public static class Physics
	{
		/// <summary>
		/// The nearest box collider of an active object that the ray hits within maxDistance.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			hitInfo.distance = maxDistance;
			foreach(GameObject go in GameObject.scene)
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				if(box == null || !go.activeInHierarchy)
				{
					continue;
				}
				Vector3 o = go.transform.InverseTransformPoint(ray.origin) - box.center;
				Vector3 d = go.transform.InverseTransformVector(ray.direction);
				float enter = float.MinValue;
				float exit = float.MaxValue;
				for(int axis = 0; axis < 3; axis++)
				{
					float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
					float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
					float half = (axis == 0 ? box.size.x : axis == 1 ? box.size.y : box.size.z) / 2;
					float t1 = (-half - oa) / da;
					float t2 = (half - oa) / da;
					enter = Mathf.Max(enter, System.Math.Min(t1, t2));
					exit = System.Math.Min(exit, Mathf.Max(t1, t2));
				}
				// Local t is world distance too, since the direction was mapped as a vector.
				if(enter <= exit && exit >= 0 && Mathf.Max(enter, 0) < hitInfo.distance)
				{
					hitInfo.distance = Mathf.Max(enter, 0);
					hitInfo.transform = go.transform;
				}
			}
			return hitInfo.transform != null;
		}
	}

	public class Renderer : Component
	{
		public Bounds bounds;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;

		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}
}
