/*
 * While other code has enabled it, a collision with any object tagged in Tags clears every
 * Rigidbody constraint, position and rotation alike, on this object and on the other one. It then
 * stops this object's audio. Only each object's own Rigidbody is checked, not those of its
 * parents.
 */
using UnityEngine;

public class UnfreezeRotation : MonoBehaviour 
{
	#region Public Members
	/// <summary>
	/// Not serialized, so it starts false on every load and cannot be set from the Inspector.
	/// </summary>
	[System.NonSerialized]
	public bool IsEnabled;
	public string[] Tags;
	#endregion

	//------------------------------------------------
	#region Unity Methods

	void OnCollisionEnter (Collision C) 
	{ 
		if (IsEnabled) 
		{
			bool HasValidTag = false;
			for (int i = 0; i < Tags.Length; i++) 
			{
				if (C.gameObject.tag == Tags[i])
				{
					HasValidTag = true;
					break;
				}
			}

			if (HasValidTag) 
			{
				Unfreeze (this.gameObject);
				Unfreeze (C.gameObject);

				AudioSource AS = GetComponent<AudioSource>();
				if (AS) 
					AS.Stop();
			}
		}
	}
	#endregion

	//------------------------------------------------
	#region Private Methods

	void Unfreeze(GameObject GO)
	{
		Rigidbody RB = GO.GetComponent<Rigidbody>();

		if (RB)
			RB.constraints = RigidbodyConstraints.None;
	}
	#endregion
}
