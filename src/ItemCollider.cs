/*
 * Forwards trigger entries on this object to the parent Item's TileHit, and does nothing if no
 * parent item is set.
 */
using System.Security.Cryptography;
using UnityEngine;

[AddComponentMenu("Items/Item Collider")]
public class ItemCollider : MonoBehaviour
{
    public Item ParentItem;

    void OnTriggerEnter(Collider collider)
    {
        if (ParentItem != null)
        {
            ParentItem.TileHit(collider);
        }
    }
}
