// Stand-in for the EZ GUI plug-in: EZScreenPlacement.
using System;
using UnityEngine;

/// <summary>
/// Keeps an object at a screen position relative to the screen's edges, as its render camera sees
/// it: the object is placed when the script starts and when SetCamera is called.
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
	/// Pixels from the chosen edges: x to the right of the left or right edge, y down from the top,
	/// bottom or centre line; z is the distance from the camera.
	/// </summary>
	public Vector3 screenPos = Vector3.zero;
	public RelativeTo relativeTo = new RelativeTo();

	void Start()
	{
		SetCamera();
	}

	/// <summary>
	/// Takes the main camera when none is set, and places the object.
	/// </summary>
	public void SetCamera()
	{
		if (renderCamera == null)
		{
			renderCamera = Camera.main;
		}
		PositionOnScreen();
	}

	/// <summary>
	/// Puts the object at <see cref="screenPos"/> as the render camera sees it.
	/// </summary>
	public void PositionOnScreen()
	{
		if (renderCamera == null)
		{
			return;
		}
		float x = relativeTo.horizontal == HORIZONTAL_ALIGN.RIGHT ? Screen.width + screenPos.x : screenPos.x;
		float y = screenPos.y;
		if (relativeTo.vertical == VERTICAL_ALIGN.BOTTOM)
		{
			y += Screen.height;
		}
		else if (relativeTo.vertical == VERTICAL_ALIGN.CENTER)
		{
			y += Screen.height * 0.5f;
		}
		transform.position = renderCamera.ScreenToWorldPoint(new Vector3(x, Screen.height - y, screenPos.z));
	}
}
