using UnityEngine;

/// <summary>
/// Moves the camera linearly to a target position and rotation over CameraMoveTime, then fires the
/// completion callback. Movement halts while GridManager reports a pause.
/// </summary>
public class CameraDolly : MonoBehaviour
{
	#region Static (instance) members
	static CameraDolly mInstance = null;
	public static CameraDolly Singleton
	{
		get
		{
			// Unity's bool check treats a destroyed instance as missing, so the search reruns
			// after a scene change. Returns null when no dolly exists.
			if (!mInstance)
			{
				mInstance = FindObjectOfType(typeof (CameraDolly)) as CameraDolly;
				if (!mInstance)
				{
					Debug.LogWarning("No Camera Dolly found - Creatting on nothing so ... yeah ... enjoy that");
				}
			}
			return mInstance;
		}
	}
	#endregion
	
	private float mRemainingTime = 0f;
	/// <summary>
	/// Must be above zero because it divides the distance. It is read only when a target is set, so
	/// changing it does not alter a move already under way.
	/// </summary>
	private float mCameraMoveTime = 2f;
	public float CameraMoveTime
	{
		set
		{
			mCameraMoveTime = value;
		}
		get
		{
			return mCameraMoveTime;
		}
	}
	
	// Movement routine variables
	private Vector3 mCameraEndPosition = Vector3.zero;
	private Vector3 mMoveVec = Vector3.zero;
	private bool mMoving = false;
	public bool	Moving
	{
		get
		{
			return mMoving;
		}
	}
	
	// Rotation variables
	private Vector3 mCameraEndRotation = Vector3.zero;
	private Vector3 mRotVec = Vector3.zero;
	
	
	// Delegate pointer for finishing off camera animation
	private CameraMoveComplete mCameraMoveCompleteCallback = null;
	
	// Audio source for first person triggered events
	private AudioSource	mAudioSource	= null;
	
	#region Properties for camera data
	public Vector3 CameraEndPosition
	{
		get
		{
			return mCameraEndPosition;
		}
		set
		{
			// Compute movement vector
			mCameraEndPosition = value;
			// Speed is distance over time. From (0,0,0) to (0,0,10) with a 2 s move gives 5 units
			// per second.
			mMoveVec = (mCameraEndPosition - gameObject.transform.position) / mCameraMoveTime;
			// An earlier move's turn is dropped, so a move of position alone does not turn; a
			// rotation target set after this gives the move its own turn.
			mRotVec = Vector3.zero;
			// Position and rotation targets share this one timer, so setting either restarts the
			// move for both.
			mRemainingTime = mCameraMoveTime;
			mMoving = true;
		}
	}
	public Vector3 CameraEndPositionInstant
	{
		get
		{
			return mCameraEndPosition;
		}
		set
		{
			mCameraEndPosition = value;
			gameObject.transform.position = value;
			// A zero remaining time makes the next unpaused Update finish the move and fire the
			// callback.
			mMoving = true;
			mRemainingTime = 0;
			mMoveVec = Vector3.zero;
		}
	}
	public Vector3 CameraEndRotation
	{
		get
		{
			return mCameraEndRotation;
		}
		set
		{
			// Compute movement vector
			mCameraEndRotation = value;
			
			// Check for > 180 degrees and flip around by adding and substracting
			// MenuDolly offset
			Vector3 end = mCameraEndRotation;
			// Yaw is brought into (-180, 180], so 350 becomes -10.
			if ( end.y > 180f )
				end.y -= 360f;
			
			Vector3 me = gameObject.transform.eulerAngles;
			if ( me.y > 180f )
				me.y -= 360f;
			
			// Get diff - if diff of any axis is above 180, reverse the rotation direction
			// by + or - 360
			Vector3 rotDiff = end - me;
			// A difference larger than 180 degrees turns the other way instead. From -170 to 170
			// the raw 340 becomes -20.
			if ( Mathf.Abs( rotDiff.x ) > 180f )
			{
				// Opposite direction
				if ( rotDiff.x > 0 )
					rotDiff.x -= 360f;
				else
					rotDiff.x += 360f;
			}
			
			if ( Mathf.Abs( rotDiff.y ) > 180f )
			{
				// Opposite direction
				if ( rotDiff.y > 0 )
					rotDiff.y -= 360f;
				else
					rotDiff.y += 360f;
			}
			
			if ( Mathf.Abs( rotDiff.z ) > 180f )
			{
				// Opposite direction
				if ( rotDiff.z > 0 )
					rotDiff.z -= 360f;
				else
					rotDiff.z += 360f;
			}
			
			// Adjuct vector
			mRotVec = rotDiff / mCameraMoveTime;
			mRemainingTime = mCameraMoveTime;
			mMoving = true;
		}
	}
	public Vector3 CameraEndRotationInstant
	{
		get
		{
			return mCameraEndRotation;
		}
		set
		{
			// Set instant rotation and send the camera on its way
			mCameraEndRotation = value;
			gameObject.transform.eulerAngles = mCameraEndRotation;
			mRotVec = Vector3.zero;
			mRemainingTime = 0;
			mMoving = true;
		}
	}
	#endregion
	
	// Callbacks
	public CameraMoveComplete CameraMoveCompleteCallback
	{
		set
		{
			mCameraMoveCompleteCallback = value;
		}
	}
	
	public AudioSource	AudioSource
	{
		get
		{
			// Caches the first AudioSource in the children. If there is none, it returns null and
			// searches again on the next call.
			if ( mAudioSource == null )
			{
				mAudioSource = gameObject.GetComponentInChildren<AudioSource>();
			}
			return mAudioSource;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// We don't move during pause, well not until we get a particle system or something
		if ( GridManager.Singleton.GamePaused )
			return;
		
		// Check to see if the camera is actually moving
		if ( mMoving == false )
			return;
		
		// Check movement timer
		mRemainingTime -= Time.deltaTime;
		// The position and rotation are snapped to the target here, so overshoot from the last
		// frame step does not remain.
		if ( mRemainingTime <= 0 )
		{
			// Camera has stopped - finish it off
			mMoving = false;
			gameObject.transform.position = mCameraEndPosition;
			gameObject.transform.eulerAngles = mCameraEndRotation;
			
			// Fire completion callback
			if ( mCameraMoveCompleteCallback != null )
			{
				mCameraMoveCompleteCallback();
			}
		}
		else
		{
			// Still moving, do it
			gameObject.transform.position = gameObject.transform.position + (mMoveVec * Time.deltaTime);
			gameObject.transform.eulerAngles = gameObject.transform.eulerAngles + (mRotVec * Time.deltaTime);
		}
	}
}
