using UnityEngine;

/// <summary>
/// Tells whether the object touches a collider tagged "Ground". Contacts are counted, so moving
/// from one ground piece onto the next never reads as leaving the ground.
/// </summary>
public class GroundChecker : MonoBehaviour
{
	public bool IsTouchingGround;

	int GroundContactsCount;

	void OnCollisionEnter(Collision C)
	{
		if (C.gameObject.tag == "Ground")
		{
			GroundContactsCount++;
			IsTouchingGround = true;
		}
	}

	void OnCollisionExit(Collision C)
	{
		if (C.gameObject.tag == "Ground")
		{
			GroundContactsCount = Mathf.Max(GroundContactsCount - 1, 0);
			IsTouchingGround = (GroundContactsCount > 0);
		}
	}
}
