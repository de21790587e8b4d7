/*
 * Launches tagged bodies upward when their non-trigger collider enters this trigger. The first
 * matching ValidTags entry gives a tag index, and the Rigidbody is found on the collider's object
 * or its nearest ancestor. An upward world-space force is then applied, and the same index in
 * ShouldPlaySoundEffect decides whether the local AudioSource plays.
 */
using UnityEngine;

public class Trampoline : MonoBehaviour 
{
	#region Private Members
	AudioSource AS;
	#endregion

	#region Public Members
	public float Force = 100;
	public bool IsForceBasedOnSpeed;
	public string[] ValidTags;
	public bool[] ShouldPlaySoundEffect;
	#endregion

	//------------------------------------------------
	#region Unity Methods

	void Start()
	{
		AS = GetComponent<AudioSource>();
	}
	//-------------------------------
	void OnTriggerEnter (Collider C) 
	{
		if (!C.isTrigger) 
		{
			bool HasValidTag = false;
			int IndexOfValidTag = -1;
			if (ValidTags != null) 
			{
				for (int i = 0; i < ValidTags.Length; i++) 
				{
					if (C.gameObject.tag == ValidTags [i]) 
					{
						HasValidTag = true;
						IndexOfValidTag = i;
						break;
					}
				}

				if (HasValidTag) 
				{
					Rigidbody RB = GetRigidbody (C.gameObject);
					if (RB) 
					{
						float FinalForce = Force;
						if (IsForceBasedOnSpeed) 
						{
							// Speed mode ignores Force: a z speed of 15 gives 15 * 20 = 300
							// upward, and a negative z speed gives a downward push.
							float Speed = RB.velocity.z;
							FinalForce = Speed * 20;
						}
						RB.AddForce (new Vector3 (0, FinalForce, 0));

						// Read in parallel with ValidTags by index, so if this array is shorter,
						// tags past its end play no sound.
						if (ShouldPlaySoundEffect != null && IndexOfValidTag != -1 
							&& IndexOfValidTag < ShouldPlaySoundEffect.Length 
							&& ShouldPlaySoundEffect[IndexOfValidTag] 
							&& AS) 
						{
							AS.Play ();
						}
					}
				}

			}
		}
	}
	#endregion

	//------------------------------------------------
	#region Private Methods
	private Rigidbody GetRigidbody(GameObject GO)
	{
		Rigidbody RB = null;
		
		do 
		{ 
			RB = GO.GetComponent<Rigidbody>();

			if (RB)
				break;

			Transform ParentTransform = GO.transform.parent;
			if (ParentTransform) 
				GO = ParentTransform.gameObject;
			else 
				GO = null;

		} while (GO);
		
		return RB;
	}
	#endregion
}
