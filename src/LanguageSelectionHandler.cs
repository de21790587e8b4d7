/*
 * Lets the player browse the configured languages with wraparound and then commit one to the saved
 * game state. Browsing changes only the label and its font. SelectLanguage writes the shown entry
 * to GameStateManager.GD.Language and saves it. Start first repairs an unusable stored language,
 * so the later lookup of the stored name can find it.
 */
using UnityEngine;

using UnityEngine.UI;


public class LanguageSelectionHandler : MonoBehaviour
{
	public MainConfiguration MainConfigurationData;
	public Text LanguageText;

	/// <summary>
	/// This is the index into Languages of the entry on screen, which is not necessarily the stored
	/// one.
	/// </summary>
	private int CurrentSelectedItemIndex;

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
				string DefaultLanguage = MainConfigurationData.LanguageConfigurationData.DefaultLanguageName;
				int Index = GetLanguageIndex(DefaultLanguage);
				// A default name absent from Languages falls back to the first entry and logs an
				// error naming that default.
				if(Index == -1)
				{
					// Take first language then
					CurrentSelectedItemIndex = 0;
			
					Debug.LogError("Defualt language is: " + DefaultLanguage + 
									"\nEither not set or points to obsolete language in Language configuration asset.");
				}
				else
				{
					CurrentSelectedItemIndex = Index;
				}
				// Saving here makes the repaired choice the stored language, so the lookup below
				// resolves to it.
				SelectLanguage();
			}
		}

		// Once validation passes, the index is always reread from the stored name.
		CurrentSelectedItemIndex = GetLanguageIndex(GameStateManager.GD.Language);
		
		ShowCurrentSelectedItem();
	}

	public void PreviousLanguage()
	{
		DecrementCurrentSelectedItemIndex();
		ShowCurrentSelectedItem();
	}
	
	public void NextLanguage()
	{
		IncrementCurrentSelectedItemIndex();
		ShowCurrentSelectedItem();
	}

	private void DecrementCurrentSelectedItemIndex()
	{
		int LanguagesCount = MainConfigurationData.LanguageConfigurationData.Languages.Length;

		// With 4 languages, index 0 steps to -1 and wraps to 3.
		CurrentSelectedItemIndex --;
		if(CurrentSelectedItemIndex < 0)
		{
			CurrentSelectedItemIndex = LanguagesCount - 1;
		}
	}
	
	private void IncrementCurrentSelectedItemIndex()
	{
		int LanguagesCount = MainConfigurationData.LanguageConfigurationData.Languages.Length;

		CurrentSelectedItemIndex ++;
		if(CurrentSelectedItemIndex >= LanguagesCount)
		{
			CurrentSelectedItemIndex = 0;
		}
	}

	private void ShowCurrentSelectedItem()
	{
		string LanguageString = MainConfigurationData.LanguageConfigurationData.Languages[CurrentSelectedItemIndex];

		if(LanguageText)
		{
			// Show current selected language on the associated text
			// Note: We present our languages in their languages directly so that users can identify their preferred language
			// anywhere at anytime regardless the current language. 
			LanguageText.text = LanguageString;
		}

		// Set appropriate font
		Font LanguageFont = LocalizationManager.Instance.GetLocalizedFont(LanguageString, false);
		// Without a localized font the label keeps its current one.
		if(LanguageFont)
		{
			LanguageText.font = LanguageFont;
		}
	}

	/// <summary>
	/// Nothing is stored while browsing; this call commits the shown entry and persists it.
	/// </summary>
	public void SelectLanguage()
	{
		// Store language selection
		GameStateManager.GD.Language = MainConfigurationData.LanguageConfigurationData.Languages[CurrentSelectedItemIndex];
		GameStateManager.Save();
	}

	public void SelectLanguage(int LanguageIndex)
	{
		// Store language selection
		GameStateManager.GD.Language = MainConfigurationData.LanguageConfigurationData.Languages[LanguageIndex];
		GameStateManager.Save();
	}

	private int GetLanguageIndex(string Language)
	{
		// This is a linear search with exact string comparison. The first match wins, and -1 means
		// the name is not found.
		int LanguageIndex = -1;
		for (int i = 0; i < MainConfigurationData.LanguageConfigurationData.Languages.Length; i ++)
		{
			if(MainConfigurationData.LanguageConfigurationData.Languages[i] == Language)
			{
				LanguageIndex = i;
				break;
			}
		}
		return LanguageIndex;
	}
}
