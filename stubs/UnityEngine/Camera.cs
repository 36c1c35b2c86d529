// Stand-in for the Unity engine (3.x API): Camera.
namespace UnityEngine
{
	/// <summary>
	/// Looks down its transform's forward (+Z) over the whole screen. Screen points have their origin
	/// bottom-left and z = distance along the view direction.
	/// </summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;

		/// <summary>
		/// The first enabled camera on an active object tagged "MainCamera", or null.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Object found in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)found;
					if (c.enabled && c.tag == "MainCamera")
					{
						return c;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Width over height of the screen.
		/// </summary>
		public float aspect
		{
			get { return (float)Screen.width / (float)Screen.height; }
		}

		/// <summary>
		/// Half the view's width and height at distance 1 (perspective) or in world units (orthographic).
		/// </summary>
		Vector2 HalfExtents
		{
			get
			{
				float halfHeight = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				return new Vector2(halfHeight * aspect, halfHeight);
			}
		}

		/// <summary>
		/// The ray from the near plane through the screen point.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector2 half = HalfExtents;
			float nx = (position.x / Screen.width) * 2f - 1f;
			float ny = (position.y / Screen.height) * 2f - 1f;
			Quaternion rotation = transform.rotation;
			if (orthographic)
			{
				Vector3 origin = transform.position + rotation * new Vector3(nx * half.x, ny * half.y, nearClipPlane);
				return new Ray(origin, rotation * Vector3.forward);
			}
			Vector3 direction = rotation * new Vector3(nx * half.x, ny * half.y, 1f);
			return new Ray(transform.position + direction * nearClipPlane, direction);
		}

		/// <summary>
		/// The world point at the screen point, z being its distance along the view direction.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfExtents;
			float scale = orthographic ? 1f : position.z;
			float nx = (position.x / Screen.width) * 2f - 1f;
			float ny = (position.y / Screen.height) * 2f - 1f;
			return transform.position + transform.rotation * new Vector3(nx * half.x * scale, ny * half.y * scale, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector2 half = HalfExtents;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float scale = orthographic ? 1f : local.z;
			float nx = local.x / (scale * half.x);
			float ny = local.y / (scale * half.y);
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
		}
	}
}
