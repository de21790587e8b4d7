/*
 * Plays a random voice line when an Obstacle-tagged object enters this trigger, optionally limited
 * to objects whose names contain ObstaclePrefab's name. Each play needs a roll within Chance and
 * an idle AudioSource from VoiceGameObject, and PickClipIndex avoids repeating the previous clip.
 */
using UnityEngine;

public class VoiceHandler : MonoBehaviour 
{
	#region Private Members
	AudioSource AS;
	int LastPickedClipIndex = -1;
	#endregion

	#region Public Members
	[Range(0,100)]
	public int Chance = 25;

	public GameObject ObstaclePrefab;
	public AudioClip[] Voices;
	public GameObject VoiceGameObject;
	#endregion

	//------------------------------------------------
	#region Unity Methods

	void Start ()
	{
		if (VoiceGameObject) 
			AS = VoiceGameObject.GetComponent <AudioSource>();
	}
	//-------------------------------
	void OnTriggerEnter (Collider C) 
	{
		if (C.gameObject.tag == "Obstacle") 
		{
			if (ObstaclePrefab == null || ( ObstaclePrefab != null && C.gameObject.name.Contains (ObstaclePrefab.name)) ) 
			{
				// Roll runs from 1 to 100 because the int Range excludes its upper bound: Chance
				// 25 passes rolls 1 to 25, and Chance 0 never plays.
				int Roll = UnityEngine.Random.Range (0, 100) + 1;
				if (Roll <= Chance && AS && !AS.isPlaying && Voices.Length > 0) 
					AS.PlayOneShot (Voices [PickClipIndex()]); 
			}
		}
	}
	#endregion

	//------------------------------------------------
	#region Private Methods

	int PickClipIndex()
	{
		int NewIndex = 0;

		int[] ClipIndexes = new int[Voices.Length];

		if (Voices.Length >= 2) 
		{
			int AccumlatingIndex = 0;
			//fill the array with all indexes, except the previously picked one
			for (int i = 0; i < Voices.Length; i++) 
			{
				if (LastPickedClipIndex != i) 
				{
					ClipIndexes [AccumlatingIndex] = i;
					AccumlatingIndex++;
				}
			}

			// For example, with four clips after picking clip 2, the slots hold 0, 1 and 3, and
			// Range(0, 3) picks among them.
			NewIndex = ClipIndexes [UnityEngine.Random.Range (0, AccumlatingIndex)];
		}
		
		LastPickedClipIndex = NewIndex;
		
		return NewIndex;
	}
	#endregion
}
