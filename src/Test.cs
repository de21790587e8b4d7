using UnityEngine;

/// <summary>
/// Gives the rigidbody one random spin at Start, with each torque axis between -1 and 1.
/// </summary>
public class Test : MonoBehaviour
{
	void Start()
	{
		// If rigidbody component is valid.
		Rigidbody local = GetComponent<Rigidbody>();
		if (local)
		{
			// Set a new random vector 3.
			Vector3 temp = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));

			// Impulse it to torque.
			local.AddTorque(temp, ForceMode.Impulse);
		}
	}

	void Update()
	{
		// Empty function.
	}
}
