using UnityEngine;

/// <summary>
/// Gives the rigidbody one random spin at Start, with each torque axis between -1 and 1.
/// </summary>
public class Test : MonoBehaviour
{
	void Start()
	{
		// If rigidbody component is valid.
		Rigidbody RB = GetComponent<Rigidbody>();
		if (RB)
		{
			// Set a new random vector 3.
			Vector3 Torque = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));

			// Impulse it to torque.
			RB.AddTorque(Torque, ForceMode.Impulse);
		}
	}

	void Update()
	{
		// Empty function.
	}
}
