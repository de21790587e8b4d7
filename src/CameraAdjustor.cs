/*
 * Lowers the camera and narrows its field of view as the protagonist's speed moves away from its
 * normal speed, using per-car lower limits taken from the vehicles configuration. Start records
 * the camera's starting height and FOV as the upper limits. Each frame, Update reads the
 * SpeedController state to choose boost or brake limits and places the camera between the upper
 * and lower limits.
 */
using UnityEngine;

public class CameraAdjustor : MonoBehaviour
{
	public MainConfiguration MainConfigurationData;
	public GameObject Protagonist;
	public float BoostMinY = 1.0f;
	public float BoostMinFOV = 50.0f;
	public float BreakMinY = 1.0f;
	public float BreakMinFOV = 50.0f;
	private SpeedController SC;
	private Rigidbody RB;
	private float MinY, MinFOV;
	private float MaxY, MaxFOV;

	void Start ()
	{
		if (MainConfigurationData) {
			if (MainConfigurationData.VehiclesConfigurationData) {
				// The stored car index is checked against the car count before it indexes the
				// per-car camera arrays.
				GameStateManager.GD.ValidateCurrentSelectedCarIndex(MainConfigurationData.VehiclesConfigurationData.Count);
				int CarIndex = GameStateManager.GD.CurrentSelectedCarIndex;
				BoostMinY = MainConfigurationData.VehiclesConfigurationData.CameraBoostMinY [CarIndex];
				BoostMinFOV = MainConfigurationData.VehiclesConfigurationData.CameraBoostMinFOV [CarIndex];
				BreakMinY = MainConfigurationData.VehiclesConfigurationData.CameraBreakMinY [CarIndex];
				BreakMinFOV = MainConfigurationData.VehiclesConfigurationData.CameraBreakMinFOV [CarIndex];
			} else {
				Debug.LogError ("Vehicles configuration asset is not assigned");
			}
		} else {
			Debug.LogError ("Main configuration asset is not assigned");
		}

		// The height at start is taken as the maximum height, and the camera's FOV at start as the
		// maximum FOV.
		MaxY = transform.position.y;
		Camera C = this.GetComponent <Camera> ();
		if (C) {
			MaxFOV = C.fieldOfView;
		}
		
		if (Protagonist) {
			RB = Protagonist.GetComponent <Rigidbody> ();
			SC = Protagonist.GetComponent <SpeedController> ();
		}
	}
	
	void Update ()
	{
		if (SC) {
			// Other states keep the limits chosen last. Until Boost or Break has been seen, MinY
			// and MinFOV are zero.
			switch (SC.GetCurrentState ()) {
			case SpeedController.State.Boost:
				MinY = BoostMinY;
				MinFOV = BoostMinFOV;
				break;
			case SpeedController.State.Break:
				MinY = BreakMinY;
				MinFOV = BreakMinFOV;
				break;
			}
		}

		if (RB && SC) {
			float CurrentSpeed = SC.GetCurrentSpeed ();
			float Factor = (CurrentSpeed - SC.MinSpeed) / (SC.MaxSpeed - SC.MinSpeed);
			float NormalFactor = (SC.NormalSpeed - SC.MinSpeed) / (SC.MaxSpeed - SC.MinSpeed);
			// With MinSpeed 0, NormalSpeed 50, MaxSpeed 100 and speed 75, Factor is 0.75,
			// NormalFactor is 0.5 and ActualFactor is 0.5, so the camera sits halfway between its
			// upper and lower limits. Because the absolute value is used, going slower than normal
			// lowers the camera as well.
			float ActualFactor = (Factor - NormalFactor) / NormalFactor;

			float NewY = MaxY - Mathf.Abs (ActualFactor) * (MaxY - MinY);
			Vector3 CameraPosition = transform.position;
			CameraPosition.y = NewY;
			transform.position = CameraPosition;
		
			float NewFOV = MaxFOV - Mathf.Abs (ActualFactor) * (MaxFOV - MinFOV);
			Camera C = this.GetComponent <Camera> ();
			if (C) {
				C.fieldOfView = NewFOV;
			}
		}
	}
}
