using UnityEngine;

/// <summary>
/// Asset gathering every configuration asset, so scripts need only this one reference. Text
/// configurations are searched in array order.
/// </summary>
public class MainConfiguration : ScriptableObject
{
	public VehiclesConfiguration VehiclesConfigurationData;
	public CitiesConfiguration CitiesConfigurationData;
	public LanguageConfiguration LanguageConfigurationData;
	public ApplicationConfiguration ApplicationConfigurationData;
	public TextConfiguration[] TextConfigurationData;
}
