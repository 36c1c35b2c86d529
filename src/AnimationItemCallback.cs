/*
 * Forwards a "DoItem" animation event received on this object to the referenced AnimationItem.
 */
#define USER_DEBUG
using UnityEngine;

[AddComponentMenu("Items/Animation Item Callback")]
public class AnimationItemCallback : MonoBehaviour
{
    public AnimationItem Item;

    void DoItem()
    {
        Item.DoItem();
    }
}
