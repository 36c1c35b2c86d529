/*
 * When an item element starts, hides every candidate mesh object and builds one copy of a
 * candidate picked at random by weight, parenting it to the item, playing its spawn cue and adding
 * it to the grid. Ending the element unparents that copy without destroying it.
 */
using UnityEngine;

[AddComponentMenu("Items/Random Mesh Element")]
public class RandomMeshElement : ItemElement
{
    public RandomSpawnMesh[] CloneObjects;
    private BlockObject SpawnedObject;

    public override void StartElement (Item item)
    {
        base.StartElement(item);
        foreach(RandomSpawnMesh mesh in CloneObjects)
        {
            mesh.SpawnObject.gameObject.SetActiveRecursively(false);
        }
        SpawnedObject = null;

        if(CloneObjects.Length > 0)
        {
            float totalWeighting = 0.0f;
            foreach(RandomSpawnMesh mesh in CloneObjects)
            {
                totalWeighting += mesh.SpawnWeighting;
            }

            // With weights 1 and 3 the total is 4. A draw below 1 picks the first entry, and a
            // draw from 1 up to 4 picks the second: the last entry takes every draw the others
            // do not, the total itself included.
            float randomNum = Random.Range(0, totalWeighting);
            float totalSoFar = 0.0f;

            int meshIndex = 0;

            // The loop stops one short of the last entry, so meshIndex lands on the last entry
            // whenever no earlier running total exceeds the draw.
            for(meshIndex = 0; meshIndex < CloneObjects.Length - 1; ++meshIndex)
            {
                totalSoFar += CloneObjects[meshIndex].SpawnWeighting;
                if(randomNum < totalSoFar)
                {
                    break;
                }
            }

            RandomSpawnMesh spawnObject = CloneObjects[meshIndex];

            SpawnedObject = Instantiate(spawnObject.SpawnObject) as BlockObject;
            // World position is set before parenting, then the local offset places the copy
            // relative to the item.
            SpawnedObject.transform.position = item.gameObject.transform.position;
            SpawnedObject.transform.parent = item.gameObject.transform;
            SpawnedObject.transform.localPosition = spawnObject.SpawnOffset;
            if(!string.IsNullOrEmpty(spawnObject.SpawnCue))
            {
                AudioSourceCueManager.Singleton.GetCue(spawnObject.SpawnCue, item.GameGrid.CampaignBlock.gameObject);
            }
            item.GameGrid.AddBlockObject(SpawnedObject);
        }
    }

    public override void EndElement (Item item)
    {
        base.EndElement(item);

        if(SpawnedObject != null)
        {
            // Detaching leaves the copy in the scene, still added to the grid, after the item's
            // element ends.
            SpawnedObject.gameObject.transform.parent = null;
        }
    }
}
