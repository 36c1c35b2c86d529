// Stand-in for the Unity engine (3.x API): Transform, the position, rotation, scale and hierarchy of a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Where a GameObject is, relative to its parent, and which objects hang below it. Setting the
	/// parent keeps the world position, rotation and scale, as in 3.x.
	/// </summary>
	public class Transform : Component
	{
		private Vector3 mLocalPosition = Vector3.zero;
		private Quaternion mLocalRotation = Quaternion.identity;
		private Vector3 mLocalScale = Vector3.one;
		private Transform mParent;
		internal List<Transform> mChildren = new List<Transform>();

		#region Hierarchy
		public Transform parent
		{
			get { return mParent; }
			set { Reparent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.mParent != null)
				{
					t = t.mParent;
				}
				return t;
			}
		}

		/// <summary>
		/// Moves the transform under another, keeping either its world placement or its local values.
		/// </summary>
		internal void Reparent(Transform newParent, bool keepWorld)
		{
			if ((object)newParent == (object)mParent)
			{
				return;
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			if ((object)mParent != null)
			{
				mParent.mChildren.Remove(this);
			}
			mParent = newParent;
			if ((object)newParent != null)
			{
				newParent.mChildren.Add(this);
			}
			if (keepWorld)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = (object)newParent != null ? newParent.lossyScale : Vector3.one;
				mLocalScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
			}
		}

		/// <summary>
		/// The child of that name, or the descendant of that path ("child/grandchild"), or null.
		/// </summary>
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.mChildren)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		/// <summary>
		/// Whether this is the parent or this transform itself, or lies below it.
		/// </summary>
		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; (object)t != null; t = t.mParent)
			{
				if ((object)t == (object)parent)
				{
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Local values
		public Vector3 localPosition
		{
			get { return mLocalPosition; }
			set { mLocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return mLocalRotation; }
			set { mLocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return mLocalScale; }
			set { mLocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return mLocalRotation.eulerAngles; }
			set { mLocalRotation = Quaternion.Euler(value); }
		}
		#endregion

		#region World values
		public Vector3 position
		{
			get { return (object)mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = (object)mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = (object)mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// The world scale, taken as the product of the local scales (rotations ignored).
		/// </summary>
		public Vector3 lossyScale
		{
			get { return (object)mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
		}
		#endregion

		#region Conversions
		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, position);
			return (object)mParent == null ? p : mParent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = (object)mParent == null ? position : mParent.InverseTransformPoint(position);
			p = Quaternion.Inverse(mLocalRotation) * (p - mLocalPosition);
			return new Vector3(p.x / mLocalScale.x, p.y / mLocalScale.y, p.z / mLocalScale.z);
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}
		#endregion

		#region Rotating
		/// <summary>
		/// Turns by the Euler angles (degrees) about the transform's own axes.
		/// </summary>
		public void Rotate(Vector3 eulerAngles)
		{
			mLocalRotation = mLocalRotation * Quaternion.Euler(eulerAngles);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle));
		}

		/// <summary>
		/// Turns by angle degrees about an axis of the transform's own space.
		/// </summary>
		public void Rotate(Vector3 axis, float angle)
		{
			mLocalRotation = mLocalRotation * AngleAxis(angle, axis);
		}

		/// <summary>
		/// Turns by angle radians about a world axis through the transform's position (the 3.x form,
		/// which takes radians where the other turns take degrees).
		/// </summary>
		public void RotateAround(Vector3 axis, float angle)
		{
			rotation = AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;
		}

		/// <summary>
		/// Points the forward (+Z) axis at the point, with the up axis towards world up.
		/// </summary>
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 forward = worldPosition - position;
			if (forward != Vector3.zero)
			{
				rotation = Quaternion.LookRotation(forward, Vector3.up);
			}
		}

		private static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			float half = angle * Mathf.Deg2Rad * 0.5f;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}
		#endregion
	}
}
