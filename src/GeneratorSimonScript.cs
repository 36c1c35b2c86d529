/*
 * Each block start refills the colour list from SurroundComboData and picks a random colour,
 * placing its particle on every capture index. Once the camera and tiles are still, UpdateBody
 * checks that each index is captured with that colour and toggles its links to match. Each full
 * capture moves on to another colour. When no colours remain, the object sets are swapped and
 * victory is reported after AllCaptureDelay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pairs a capture type with the particle shown on every capture index while that type is required.
/// </summary>
[System.Serializable]
public class SurroundParticleCombo
{
	public string SurroundType;
	public string ParticleEffect;
}

[AddComponentMenu("LevelScript/Generator Simon")]
public class GeneratorSimonScript : BlockScript 
{

	// settings

	public int[] CaptureIndexes;			// tiles we want to watch
	public SurroundParticleCombo[] SurroundComboData;

	string mCaptureType;					// current color type for captures

	public CaptureLinkObject[] CaptureLinkObjects;

	public GameObject[] DisableWithCaptureObjects;		// disabled on capture
	public GameObject[] EnableWithCaptureObjects;		// enabled on capture

	public float AllCaptureDelay;
	bool mAllCaptured;

	// runtime
	List<string> mRemainingTypes = new List<string> (8);
	List<ParticleEffect> CaptureParticles = new List<ParticleEffect>(8);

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

		// A restart asks for every colour again, once each.
		mRemainingTypes.Clear ();
		foreach (SurroundParticleCombo spt in SurroundComboData)
		{
			mRemainingTypes.Add (spt.SurroundType);
		}

		enabled = StartEnabled;
		GetNextColor ();
		mAllCaptured = false;
	}

	/// <summary>
	/// Returns true, changing neither colour nor particles, when no colours remain. Otherwise it
	/// removes a random remaining type, makes it current, and replaces the old particles with that
	/// type's particle on each capture index. With three combos, the start call picks one and the
	/// first two full captures pick the others, so the third full capture gets true.
	/// </summary>
	bool GetNextColor ()
	{
		if (mRemainingTypes.Count == 0)
			return true;

		int index = UnityEngine.Random.Range (0, mRemainingTypes.Count);

		mCaptureType = mRemainingTypes [index];

		// pull the particle name
		string applyParticleName = string.Empty;
		foreach (SurroundParticleCombo spt in SurroundComboData)
		{
			if (spt.SurroundType == mCaptureType)
			{
				// If several combos share a type, the last one's particle is used.
				applyParticleName = spt.ParticleEffect;
			}
		}

		mRemainingTypes.Remove (mCaptureType);

		// return old particles
		foreach (ParticleEffect pe in CaptureParticles)
		{
			if (pe == null)
				continue;

			ParticleEffectManager.Singleton.SetEffectUnused (pe);
		}

		CaptureParticles.Clear ();
		foreach (int i in CaptureIndexes)
		{
			ParticleEffect particleForCapture = ParticleEffectManager.Singleton.GetEffect (applyParticleName, mGameGrid.GridTiles [i]);
			CaptureParticles.Add (particleForCapture);
		}

		return false;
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
		if (GridManager.Singleton.TileMoving || mAllCaptured)
			return;

		bool allCaptured = true;
		
		// complete when all are captured
		foreach (int testIndex in CaptureIndexes)
		{
			string captureType;
			
			bool captured = mGameGrid.IsTileCaptured (testIndex, out captureType);

			// must be the current color
			if (captured)
			{
				// A capture of another type counts as not captured, and its links are switched
				// off.
				captured = mCaptureType == captureType;
			}

			if (!captured)
			{
				allCaptured = false;
			}

			// enable all links for this surround
			foreach (CaptureLinkObject link in CaptureLinkObjects)
			{
				if (link.SurroundIndex != testIndex)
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

		if (allCaptured)
		{
			// Once mAllCaptured is set, the early return above stops all checks until
			// BlockStartBody or BlockStopBody clears it.
			if (GetNextColor ())
			{
				if (mAllCaptured == false)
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
	}

	IEnumerator CaptureCompleteCoroutine ()
	{
		yield return new WaitForSeconds (AllCaptureDelay);
		
		VictoryDefeatStatus.Singleton.ReportEventVictory (); 
	}
}
