// Stand-in for the EZ GUI plug-in: EZScreenPlacement.
using System;
using UnityEngine;

/// <summary>
/// Keeps an object at a screen position relative to the screen's edges. Here it keeps the settings and
/// the camera; the object is not moved.
/// </summary>
public class EZScreenPlacement : MonoBehaviour
{
	public enum HORIZONTAL_ALIGN
	{
		LEFT,
		RIGHT
	}

	public enum VERTICAL_ALIGN
	{
		TOP,
		BOTTOM,
		CENTER
	}

	/// <summary>
	/// Which screen edges <see cref="screenPos"/> is measured from.
	/// </summary>
	[Serializable]
	public class RelativeTo
	{
		public HORIZONTAL_ALIGN horizontal = HORIZONTAL_ALIGN.LEFT;
		public VERTICAL_ALIGN vertical = VERTICAL_ALIGN.TOP;
	}

	public Camera renderCamera;

	/// <summary>
	/// Pixels from the chosen edges; z is the distance from the camera.
	/// </summary>
	public Vector3 screenPos = Vector3.zero;
	public RelativeTo relativeTo = new RelativeTo();

	/// <summary>
	/// Takes the main camera when none is set.
	/// </summary>
	public void SetCamera()
	{
		if (renderCamera == null)
		{
			renderCamera = Camera.main;
		}
	}
}
