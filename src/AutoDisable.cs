using UnityEngine;

[AddComponentMenu( "Misc/Auto Disable" )]
public class AutoDisable : MonoBehaviour
{
	public float Duration = 0f;
	private float mRemainDuration = 0f;

	// Use this for initialization
	void Start ()
	{
		mRemainDuration = Duration;
	}
	
	public void ResetControl()
	{
		mRemainDuration = Duration;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Once Duration runs out, the object and its children are deactivated. A Duration of 0
		// deactivates on the first frame.
		mRemainDuration -= Time.deltaTime;
		if ( mRemainDuration <= 0f )
		{
			gameObject.SetActiveRecursively( false );
		}
	}
}
