/*
 * Each frame, turns this object to share the main camera's forward and up directions, so it stays
 * parallel to the view.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
	private Camera MainCamera;

	void Start ()
	{
		MainCamera = Camera.main;
	}

	void Update ()
	{
		if (MainCamera) {
			transform.LookAt (transform.position + MainCamera.transform.rotation * Vector3.forward, MainCamera.transform.rotation * Vector3.up);
		}
	}
}
