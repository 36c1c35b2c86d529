/*
 * Draws a translucent red editor gizmo box, offset from the object by InvaderGizmoPosition rotated
 * into the object's orientation and sized by InvaderGizmoSize, unless DrawGizmo is off.
 */
using UnityEngine;

[AddComponentMenu("Block Objects/Invading Object Parent")]
public class InvadingObjectParent : MonoBehaviour
{
    public Vector3 InvaderGizmoPosition;
    public Vector3 InvaderGizmoSize;
    public bool DrawGizmo = true;

    void OnDrawGizmos()
    {
        if (!DrawGizmo) return;
        Gizmos.color = new Color(1f, 0f, 0f, 0.25f);
        Gizmos.DrawCube(gameObject.transform.position + (gameObject.transform.rotation * InvaderGizmoPosition), InvaderGizmoSize);
    }
}
