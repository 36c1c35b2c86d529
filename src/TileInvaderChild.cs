using UnityEngine;

/// <summary>
/// This class will make attempt to attach to any tile that trips the blast
/// radius via OnTriggerEnter.
/// </summary>
[AddComponentMenu("Tile/Tile Invader Child")]
public class TileInvaderChild : MonoBehaviour 
{
    public Tile Tile;

    private TileInvaderAttach mInvaderAttach;

    void Awake()
    {
        // Tile must be set in the inspector, since Awake may run before the parent's components
        // are found.
        if (Tile == null)
        {
            Debug.LogError("No tile set for TileInvaderChilde - " + name);
            return;
        }

        mInvaderAttach = Tile.GetComponent<TileInvaderAttach>();
        if (mInvaderAttach == null)
        {
            Debug.LogError("Could not find TileInvaderAttach on tile - " + name);
        }
    }

    /// <summary>
    /// This function will remove any given tile that 
    /// enters the blast radius.
    /// </summary>
    public void OnTriggerEnter(Collider collider)
    {
        //Forward to the attach
        if (Tile == null || mInvaderAttach == null)
        {
            return;
        }

        mInvaderAttach.OnTriggerEnter(collider);
    }
}
