/*
 * At block start, shows the pre-capture objects, hides the post-capture ones, force-disables links
 * and spawns each entry's particle. Once the camera and tiles are still, UpdateBody marks each
 * CaptureData entry captured when the grid reports a capture of an accepted type. It toggles that
 * entry's attach object and links to match. The first time all entries are captured, the object
 * sets are swapped and victory is reported after AllCaptureDelay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One watched grid index. An empty CaptureType accepts any capture type, and ParticleAttachObject
/// is shown only while the index counts as captured.
/// </summary>
[System.Serializable]
public class CaptureData
{
	public int CaptureIndex;
	public string CaptureType;
	public string CaptureIndexParticle;

	// just an object with a SurroundIndicatorHeader - this is how backgrounds work!
	public GameObject ParticleAttachObject;
}

[AddComponentMenu("LevelScript/Multi Surround Block")]
public class MultiSurroundScript : BlockScript 
{

	// settings
	public CaptureData[] CaptureDataSet;
	public int[] CaptureIndexes;
	public CaptureLinkObject[] CaptureLinkObjects;

	public GameObject[] DisableWithCaptureObjects;		// disabled on capture
	public GameObject[] EnableWithCaptureObjects;		// enabled on capture

	public float AllCaptureDelay;
	/// <summary>
	/// Latches the first complete capture so the swap and victory coroutine start only once.
	/// BlockStartBody and BlockStopBody clear it.
	/// </summary>
	bool mAllCaptured;

	// runtime
	public List<ParticleEffect> CaptureParticles = new List<ParticleEffect>(8);

	// lets us choose where in the level we activate the block
	public bool StartEnabled = true;
	
	protected override void BlockStartBody ()
	{

		base.BlockStartBody ();
		
		// disable start objects
		foreach (GameObject go in EnableWithCaptureObjects)
		{
			go.SetActiveRecursively (false);
		}
	
		foreach (GameObject go in DisableWithCaptureObjects)
		{
			go.SetActiveRecursively (true);
		}

		// stupid gross settings we don't feel like caring about
		foreach (CaptureLinkObject link in CaptureLinkObjects)
		{
			link.ForceDisable ();
		}
		
		CaptureParticles.Clear ();

		foreach (CaptureData cd in CaptureDataSet)
		{
			// Only entries with a particle name add to CaptureParticles, so the list can be
			// shorter than CaptureDataSet.
			if (!string.IsNullOrEmpty (cd.CaptureIndexParticle))
			{
				ParticleEffect particleForCapture = ParticleEffectManager.Singleton.GetEffect (cd.CaptureIndexParticle, mGameGrid.GridTiles [cd.CaptureIndex]);
				CaptureParticles.Add (particleForCapture);
			}
		}

		enabled = StartEnabled;

		mAllCaptured = false;
	}
	
	protected override void BlockStopBody ()
	{
		base.BlockStopBody ();
		
		mAllCaptured = false;

		foreach (ParticleEffect pe in CaptureParticles)
		{
			ParticleEffectManager.Singleton.SetEffectUnused (pe);
		}
		
		CaptureParticles.Clear ();
	}

	protected override void UpdateBody ()
	{
		
		if (!mBlockActive || CameraDolly.Singleton.Moving)
		{
			return;
		}
		
		// wait for current moves to process
		if (GridManager.Singleton.TileMoving)
			return;
		
		bool allCaptured = true;
		
		// complete when all are captured
		foreach (CaptureData testData in CaptureDataSet)
		{

			string captureType;
			
			bool captured = mGameGrid.IsTileCaptured (testData.CaptureIndex, out captureType);

			// must be the current color
			if (captured && !string.IsNullOrEmpty (testData.CaptureType))
			{
				captured = testData.CaptureType == captureType;
			}

			if (!captured)
			{
				allCaptured = false;
			}

			// enable objects as needed
			if (captured && testData.ParticleAttachObject != null && !testData.ParticleAttachObject.active)
			{
				testData.ParticleAttachObject.SetActiveRecursively (true);
			}

			if (!captured && testData.ParticleAttachObject != null && testData.ParticleAttachObject.active)
			{
				testData.ParticleAttachObject.SetActiveRecursively (false);
			}

			// enable all links for this surround
			foreach (CaptureLinkObject link in CaptureLinkObjects)
			{
				if (link.SurroundIndex != testData.CaptureIndex)
					continue;

				if (captured)
				{
					link.LinkEnabled ();
				}
				else
				{
					link.LinkDisabled ();
				}
			}
		}

		// Checks keep running after completion, so links and attach objects keep tracking captures
		// while victory is pending.
		if (allCaptured)
		{
			if (!mAllCaptured)
			{
				mAllCaptured = true;

				foreach (GameObject go in DisableWithCaptureObjects)
				{
					go.SetActiveRecursively (false);
				}
				
				foreach (GameObject go in EnableWithCaptureObjects)
				{
					go.SetActiveRecursively (true);	
				}
			    
				StartCoroutine (CaptureCompleteCoroutine ());
			}
		}
	}

	IEnumerator CaptureCompleteCoroutine ()
	{
		yield return new WaitForSeconds (AllCaptureDelay);
		
		VictoryDefeatStatus.Singleton.ReportEventVictory (); 
	}

}
