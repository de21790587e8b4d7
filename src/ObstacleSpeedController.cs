using UnityEngine;

/// <summary>
/// Drives a traffic car forward at Speed until a crash unfreezes its body (constraints None).
/// </summary>
public class ObstacleSpeedController : MonoBehaviour
{
	public float Speed;

	Rigidbody RB;

	void Start()
	{
		RB = GetComponent<Rigidbody>();
	}

	void FixedUpdate()
	{
		if (RB && RB.constraints != RigidbodyConstraints.None)
		{
			Vector3 Velocity = RB.velocity;
			Velocity.z = Speed;
			RB.velocity = Velocity;
		}
	}
}
