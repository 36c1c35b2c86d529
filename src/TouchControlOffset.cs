/*
 * Column and row offsets that TouchControl passes to the cursor for this collider when
 * ItemUseOffset is set.
 */
#define USER_DEBUG
using UnityEngine;

[AddComponentMenu("GameObjects/Touch Control Offset")]
public class TouchControlOffset : MonoBehaviour
{
	public int XOffset;
	public int YOffset;
}
