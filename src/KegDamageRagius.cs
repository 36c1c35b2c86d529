/*
 * Damages living offmap attackers that stand inside this object's own collider when DoKegDamage is
 * called, reading them from the linked CampaignBlock's grid. Each hit tile is blown away by
 * physics if it has a rigidbody, then loses DamageAmount health of DamageType.
 */
using UnityEngine;

public class KegDamageRagius : MonoBehaviour
{
    public CampaignBlock CampaignBlock;
    public float DamageAmount;
    public string DamageType;

    public void DoKegDamage()
    {
        if (CampaignBlock == null)
        {
            Debug.LogError("Cannot do KegDamage - No CampaignBlock hooked up");
            return;
        }
        foreach(Tile tile in CampaignBlock.GameGrid.OffmapAttackers)
        {
            if(tile == null)
            {
                continue;
            }
            if(tile.CurrentHealth <= 0)
            {
                continue;
            }
            // An attacker counts as hit only when its transform position lies inside this object's
            // collider bounds box.
            if(collider.bounds.Contains(tile.gameObject.transform.position))
            {
                // Do damage and flee
                Collider coll = tile.GetComponent<Collider>();
                Rigidbody body = coll.rigidbody;
                if (body != null)
                {
                    body.isKinematic = false;
                    body.useGravity = true;
                    Vector3 pos = gameObject.transform.position;
                    pos.x -= 0.5f;
                    // The blast centre sits half a unit toward negative x, so attackers are pushed
                    // toward positive x.
                    body.AddExplosionForce(400.0f, pos, 15.0f);
                }
                coll.isTrigger = false;
                tile.AdjustHealth(-1.0f * DamageAmount, DamageType);
            }
        }
    }
}
