/*
 * Hands the inspector-assigned configuration to the shared localization instance at Start.
 */
using UnityEngine;

public class LocalizationManagerInitializer : MonoBehaviour
{
	public MainConfiguration MainConfigurationData;

	void Start()
	{
		LocalizationManager.Instance.SetMainConfiguration(MainConfigurationData);
	}
}
