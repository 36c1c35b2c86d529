using UnityEngine;

/// <summary>
/// This class will make attempt to attach to any tile that trips the blast
/// radius via OnTriggerEnter.
/// </summary>
[AddComponentMenu("Tile/Tile Invader Attach")]
public class TileInvaderAttach : BlockScript
{
	public bool Active
	{
		get
		{
			return mActive;
		}
		
		// Toggling Active also enables or disables the component, so Unity callbacks stop with it.
		set
		{
			mActive = value;
			if(mActive == true)
			{
				enabled = true;
			}
			else
			{
				enabled = false;
			}
		}
	}
	
	//Tracks any given tile that we want to ignore
    public string[] IgnoreTileTypes;
    
	//Whether this attach is active
	private bool mActive;

    public bool StartActivated = false;

    public Vector3 BlastOffset = new Vector3(-0.5f, 0f, 0f);

    public float BlastForce = 400f;
    public bool ApplyBlastForce = true;

    public string DamageType;
    public string TileReplaceType = "InvisibleWildcard";

    private Tile Tile;

    void Start()
    {
        Tile = GetComponent<Tile>();
        Active = StartActivated;
    }

    void ResetTileComponent()
    {
        Active = StartActivated;
    }

	/// <summary>
	/// This function will remove any given tile that 
	/// enters the blast radius.
	/// </summary>
	public void OnTriggerEnter(Collider collider)
	{
        // A trigger fired before Start has cached the Tile is ignored.
        if (Tile == null)
            return;

		// Determine alive state before updating
		if(mActive == false)
		{
			return;
		}
		
        //Cast a tile
        Tile tempTile = collider.gameObject.GetComponent<Tile>();

		// Make sure that the collider is valid and does have a tile.
        if((tempTile == null) || ( tempTile.GetCurrentHealth() <= 0) )
		{
			return;
		}

        //Ignore certain tiles
        if (IgnoreTileTypes != null && IgnoreTileTypes.Length > 0)
        {
            foreach (string type in IgnoreTileTypes)
            {
                if (tempTile.TileType == type)
                {
                    return;
                }
            }
        }
        
        //Attach to the rigidbody
        Rigidbody rigidBody = collider.rigidbody;

        if (ApplyBlastForce == true && rigidBody!= null)
        {
            // The body is made dynamic before the force is applied, because kinematic bodies
            // ignore forces.
            rigidBody.isKinematic = false;
            rigidBody.useGravity = true;

            //Offset the blast origin from the collider's position; the default offset, half a unit
            //to the left, pushes the tile toward positive x
            Vector3 sourceOrigin = collider.gameObject.transform.position + BlastOffset;
            rigidBody.AddExplosionForce(BlastForce, sourceOrigin, 15);
        }

        //Clear the collider's trigger flag
		collider.isTrigger = false;

        //Do kill and tile death replace
        tempTile.AdjustHealth(-10000, DamageType);
        
        //Play a special death replacement effect if we are managed
        if (TileReplaceType != string.Empty && tempTile.GridIndex >=0)
        {
            Tile.GameGrid.AddRespawnTile(tempTile.GridIndex, TileReplaceType);
        }
    }
}
