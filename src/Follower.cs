using UnityEngine;

/// <summary>
/// While enabled, moves this object toward Target at Speed units per second.
/// </summary>
public class Follower : MonoBehaviour
{
	public Transform Target;
	public float Speed = 10.0f;

	void Update()
	{
		if (Target)
		{
			transform.position = Vector3.MoveTowards(transform.position, Target.position, Speed * Time.deltaTime);
		}
	}
}
