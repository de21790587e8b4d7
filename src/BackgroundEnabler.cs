/*
 * When a collider tagged Player enters this trigger, asks the BackgroundManager on the object
 * named Background to show BackgroundName.
 */
using UnityEngine;

public class BackgroundEnabler : MonoBehaviour
{
	public string BackgroundName = string.Empty;
	private BackgroundManager BM;
	private bool IsTriggered;
	
	void Start ()
	{
		GameObject backgroundObject = GameObject.Find ("Background");
		if (backgroundObject) {
			BM = backgroundObject.GetComponent <BackgroundManager> ();
		}
	}
	
	void Update ()
	{
		// The flag is cleared only once a manager has handled it, and the switch happens in
		// Update.
		if (IsTriggered) {
			if (BM) {
				BM.Enable (BackgroundName);
				IsTriggered = false;
			}
		}
	}
	
	void OnTriggerEnter (Collider C)
	{
		if (C.gameObject.tag == "Player") {
			IsTriggered = true;
		}
	}
}
