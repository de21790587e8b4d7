/*
 * Asset that holds the main configuration and a flag for showing an extra splash screen.
 */
using UnityEngine;

public class ApplicationConfiguration : ScriptableObject
{
	public MainConfiguration MainConfigurationData;
	public bool IsShowingExtraSplashScreen = true;
}
