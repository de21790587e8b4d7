using UnityEngine;

/// <summary>
/// Marks a city on the map. Only holds the name; CitySelectionHandler drives its Animator's
/// "IsSelected".
/// </summary>
public class MapPoint : MonoBehaviour
{
	public string CityName;
}
