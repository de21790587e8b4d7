using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// This script is used to check if it is the first time setting up the language
/// </summary>
public class FirstTimeSettingLanguageChecker : MonoBehaviour
{
	[NonSerialized]
	public static bool IsFirstTimeSettingTheLangauge = false;

	public MainConfiguration MainConfigurationData;

	public SceneHandler SceneHandlerComponent;

	public string LanguageSelectionSceneName = string.Empty;

	public string MainMenuSceneName = string.Empty;

	void Start ()
	{
		if (SceneHandlerComponent)
		{
			// The language screen appears only on a first run with more than one active language.
			// Otherwise the first-run flag stays as it is.
			if (IsFirstTimeSettingTheLangauge && LocalizationManager.Instance.GetActiveLanguagesCount (MainConfigurationData.LanguageConfigurationData) > 1)
			{
				// make the setting to false so that we won't get into a infinite loop
				IsFirstTimeSettingTheLangauge = false;
				SceneHandlerComponent.SceneName = LanguageSelectionSceneName;
			}
			else
			{
				SceneHandlerComponent.SceneName = MainMenuSceneName;
			}
		}
	}
}
