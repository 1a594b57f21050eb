// Stand-in for Unity's Transform: a parent chain of local position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>
		/// Setting the parent keeps the world position and rotation, as in Unity.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			// The world position and rotation are kept, but localScale is left as it was, so the
			// world scale can change; Unity's parent setter also adjusts the local scale to keep
			// the world scale.
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if(parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if(value != null)
				{
					value.children.Add(this);
				}
				position = p;
				rotation = r;
			}
		}

		public Transform root
		{
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.localToWorldMatrix.MultiplyPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			return Unlocal((parentTransform == null ? point : parentTransform.InverseTransformPoint(point)) - localPosition);
		}

		internal Vector3 InverseTransformVector(Vector3 vector)
		{
			return Unlocal(parentTransform == null ? vector : parentTransform.InverseTransformVector(vector));
		}

		/// <summary>
		/// Undoes this level's rotation, then its scale.
		/// </summary>
		Vector3 Unlocal(Vector3 v)
		{
			Vector3 d = Quaternion.Inverse(localRotation) * v;
			return new Vector3(d.x / localScale.x, d.y / localScale.y, d.z / localScale.z);
		}

		/// <summary>
		/// Only direct children are searched, by exact name, and a path with slashes is taken as
		/// one name; Unity's Find also follows such a path down the hierarchy.
		/// </summary>
		public Transform Find(string name)
		{
			foreach(Transform child in children)
			{
				if(child.gameObject.name == name)
				{
					return child;
				}
			}
			return null;
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}
	}

	/// <summary>
	/// An affine matrix: three axis columns and a translation.
	/// </summary>
	public struct Matrix4x4
	{
		Vector3 x, y, z, t;

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Matrix4x4 m = new Matrix4x4();
			m.x = q * Vector3.right * s.x;
			m.y = q * Vector3.up * s.y;
			m.z = q * Vector3.forward * s.z;
			m.t = pos;
			return m;
		}

		public Vector3 MultiplyVector(Vector3 v)
		{
			return x * v.x + y * v.y + z * v.z;
		}

		public Vector3 MultiplyPoint(Vector3 v)
		{
			return MultiplyVector(v) + t;
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 m = new Matrix4x4();
			m.x = a.MultiplyVector(b.x);
			m.y = a.MultiplyVector(b.y);
			m.z = a.MultiplyVector(b.z);
			m.t = a.MultiplyPoint(b.t);
			return m;
		}
	}
}
