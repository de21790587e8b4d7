/*
 * Shows the current language's name, translated into that language, on a label, and cycles
 * GameStateManager.GD.Language through the configured list on each press. Start and ChangeLanguage
 * both check the configuration assets and set the text through GetCurrentLanguageStringLocalized.
 * They then swap in a font from LocalizationManager whenever one comes back.
 */
using UnityEngine;

using UnityEngine.UI;


public class LanguageButtonHandler : MonoBehaviour
{
	public MainConfiguration MainConfigurationData;
	public Text LanguageText;

	private void Start()
	{
		// Validate
		{
			if(MainConfigurationData == null)
			{
				Debug.LogError("Main configuration asset is not assigned");
				return;
			}

			if(MainConfigurationData.LanguageConfigurationData == null)
			{
				Debug.LogError("Language configuration asset is not assigned");
				return;
			}

			// Validate current language
			if(!LocalizationManager.Instance.IsValidLanguage(GameStateManager.GD.Language))
			{
				// Take first language then
				GameStateManager.GD.Language = MainConfigurationData.LanguageConfigurationData.Languages[0];
			}
		}

		// An invalid stored language has been replaced by the first configured entry, but that
		// fallback is not saved here.
		LanguageText.text = GetCurrentLanguageStringLocalized(GameStateManager.GD.Language);

		// Set appropriate font
		Font LanguageFont = LocalizationManager.Instance.GetLocalizedFont(GameStateManager.GD.Language, false);
		// The label keeps its existing font when no localized font is returned.
		if(LanguageFont)
		{
			LanguageText.font = LanguageFont;
		}
	}

	public void ChangeLanguage()
	{
		// Validate
		{
			if(MainConfigurationData == null)
			{
				Debug.LogError("Main configuration asset is not assigned");
				return;
			}

			if(MainConfigurationData.LanguageConfigurationData == null)
			{
				Debug.LogError("Language configuration asset is not assigned");
				return;
			}
		}

		int LanguageIndex = LocalizationManager.Instance.GetLanguageIndex(GameStateManager.GD.Language, MainConfigurationData.LanguageConfigurationData);
		// Stepping past the last entry wraps to 0. With three languages, index 2 goes to 0.
		LanguageIndex ++;
		if(LanguageIndex >= MainConfigurationData.LanguageConfigurationData.Languages.Length)
		{
			LanguageIndex = 0;
		}

		// Only the in-memory game data changes, because this method does not call
		// GameStateManager.Save.
		GameStateManager.GD.Language = MainConfigurationData.LanguageConfigurationData.Languages[LanguageIndex];

		LanguageText.text = GetCurrentLanguageStringLocalized(GameStateManager.GD.Language);
		
		// Set appropriate font
		Font LanguageFont = LocalizationManager.Instance.GetLocalizedFont(GameStateManager.GD.Language);
		if(LanguageFont)
		{
			LanguageText.font = LanguageFont;
		}
	}

	private string GetCurrentLanguageStringLocalized(string Language)
	{
		string LanguageString = string.Empty;

		// The branches test GD.Language rather than the Language argument. Both callers pass
		// GD.Language, so the two agree. Each known name maps to a text ID that is looked up in
		// that same language.
		if(GameStateManager.GD.Language == "Darija")
		{
			LanguageString = LocalizationManager.Instance.GetLocalizedText("ID_Language_ArabicMoroccanDialect", Language);
		}
		else if(GameStateManager.GD.Language == "English")
		{
			LanguageString = LocalizationManager.Instance.GetLocalizedText("ID_Language_English", Language);
		}
		else if(GameStateManager.GD.Language == "Français")
		{
			LanguageString = LocalizationManager.Instance.GetLocalizedText("ID_Language_French", Language);
		}
		else if(GameStateManager.GD.Language == "ﻲﺑﺮﻋ")
		{
			LanguageString = LocalizationManager.Instance.GetLocalizedText("ID_Language_Arabic", Language);
		}
		else
		{
			// An unlisted name logs an error and leaves the label empty.
			Debug.LogError("Not supported language: " + GameStateManager.GD.Language);
		}

		return LanguageString;
	}
}
