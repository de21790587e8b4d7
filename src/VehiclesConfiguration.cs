/*
 * ScriptableObject asset that holds a Count and one array per setting. Nothing here ties the array
 * lengths to Count or to each other, so code that indexes them together depends on the asset's
 * data matching.
 */
using UnityEngine;

public class VehiclesConfiguration : ScriptableObject 
{
	#region Public Members
	public int Count;
	public string[] Name;
	public string[] TextID;
	public bool[] IsInitiallyLocked;
	public int[] Price;
	public int[] Rank;

	public int[] HealthPoints;

	public float[] NormalSpeed;
	public float[] MaxSpeed;
	public float[] MinSpeed;

	public float[] BoostSpeedIncrement;
	public float[] BoostSpeedIncrementDuration;

	public float[] BreakSpeedDecrement;
	public float[] BreakSpeedDecrementDuration;

	public float[] ReturnToNormalSpeed;

	public float[] CameraBoostMinY;
	public float[] CameraBoostMinFOV;

	public float[] CameraBreakMinY;
	public float[] CameraBreakMinFOV;

	public GameObject[] RacingModel;

	public bool[] IsExpanded; 

	public string[] GarageCarsShareUrls;
	#endregion
}
