/*
 * Looks up translated strings and fonts for a language from configuration assets held by one
 * shared instance. SetMainConfiguration must run before any lookup; until then text lookups log an
 * error and return the text ID unchanged. The public text lookup walks the text configurations in
 * order and hands each to a private overload, which finds the language column and the ID row in a
 * flat translation table. Results can get bold tags around some accented letters, and callers can
 * fill $name$ placeholders with values.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class LocalizationManager
{
	#region Instance management

	public LocalizationManager()
	{

	}

	/// <summary>
	/// Created on the first read of Instance and kept for the rest of the run.
	/// </summary>
	private static LocalizationManager CurrentInstance = null;

	//Create a static instance property of the class (to be used as a singleton pattern)
	public static LocalizationManager Instance 
	{
		get
		{
			if(CurrentInstance == null)
			{	
				CurrentInstance = new LocalizationManager();
			}
			return CurrentInstance;
		}
	}

	#endregion Instance management

	private MainConfiguration MainConfigurationData;

	public void SetMainConfiguration(MainConfiguration MainConfigurationData)
	{
		this.MainConfigurationData = MainConfigurationData;
	}

	/// <summary>
	/// Returns TextID whenever no translation is found, so a missing entry shows its ID instead of
	/// blank text; formatting still applies to that fallback.
	/// </summary>
	public string GetLocalizedText(string TextID, string Language, bool AutoAdjustTextFormatting = false)
	{
		string Translation = TextID;
		bool TranslationFound = false;

		if(TextID != string.Empty)
		{
			// Unity objects test false when unassigned or destroyed, so this covers both.
			if(MainConfigurationData)
			{
				if(MainConfigurationData.TextConfigurationData.Length > 0)
				{
					for(int i = 0; i < MainConfigurationData.TextConfigurationData.Length; i++)
					{
						if(MainConfigurationData.TextConfigurationData[i])
						{
							// The first file holding both the language and the ID wins, so a
							// duplicate ID in a later file is never read.
							if(GetLocalizedText(ref Translation, TextID, Language, MainConfigurationData.TextConfigurationData[i]))
							{
								TranslationFound = true;
								break;
							}
						}
						else
						{
							Debug.LogError("Text configuration was not found in the array index " + i);
						}
					}
					if(!TranslationFound)
					{
						Debug.LogError("Text ID (" + TextID + ") was not found in any text configuration file");
					}
				}
				else
				{
					Debug.LogError("Text configuration asset is not assigned");
				}
			}
			else
			{
				Debug.LogError("Main configuration asset is not assigned");
			}
		}
		else
		{
			Debug.LogError("Text ID is not set");
		}

		if(AutoAdjustTextFormatting)
		{
			Translation = AdjustTextFormatting(Translation);
		}	
		return Translation;
	}

	private bool GetLocalizedText(ref string Translation, string TextID, string Language, TextConfiguration TextConfigurationData)
	{
		// Reset so a file lacking the entry leaves the fallback, not a value from an earlier file.
		Translation = TextID;
		bool TranslationFound = false;

		if(TextConfigurationData)
		{
			int LanguageIndex = GetLanguageIndex(Language, TextConfigurationData);

			if(LanguageIndex != -1)
			{
				int TextIDIndex = GetTextIDIndex(TextID, TextConfigurationData);

				if(TextIDIndex != -1)
				{
					// The table has one row per text ID and one column per language: with 3
					// languages, ID row 2 and language 1 give 2*3+1 = 7.
					int TranslationIndex = TextIDIndex * TextConfigurationData.Languages.Length + LanguageIndex;

					// A table shorter than IDs times languages makes the entry count as not found,
					// and the next file is tried.
					if(TranslationIndex < TextConfigurationData.Translations.Length)
					{
						Translation = TextConfigurationData.Translations[TranslationIndex];

						if(IsArabic(Language))
						{
						}

						TranslationFound = true;
					}
				}
			}
			else
			{
			}
		}
		return TranslationFound;
	}

	private int GetTextIDIndex(string TextID, TextConfiguration TextConfigurationData)
	{
		int TextIDIndex = -1;
		for(int i = 0; i < TextConfigurationData.TextIDs.Length; i++)
		{
			if(TextConfigurationData.TextIDs[i] == TextID)
			{
				TextIDIndex = i;
				break;
			}
		}
		return TextIDIndex;
	}

	private int GetLanguageIndex(string Language, TextConfiguration TextConfigurationData)
	{
		int LanguageIndex = -1;
		// Only the first LanguagesCount entries are searched; the first exact, case-sensitive
		// match wins.
		for(int i = 0; i < TextConfigurationData.LanguagesCount; i++)
		{
			if(TextConfigurationData.Languages[i] == Language)
			{
				LanguageIndex = i;
				break;
			}
		}
		return LanguageIndex;
	}

	private string AdjustTextFormatting(string Letters)
	{
		// Wraps ç, è, é and ê in rich-text bold tags, replacing every occurrence.
		Letters = Regex.Replace(Letters, @"\u00E7", "<b>ç</b>");
        Letters = Regex.Replace(Letters, @"\u00E8", "<b>è</b>");
        Letters = Regex.Replace(Letters, @"\u00E9", "<b>é</b>");
        Letters = Regex.Replace(Letters, @"\u00EA", "<b>ê</b>");

		return Letters;
	}

	public int GetLanguageIndex(string Language, LanguageConfiguration LanguageConfigurationData)
	{
		int LanguageIndex = -1;
		for(int i = 0; i < LanguageConfigurationData.LanguagesCount; i++)
		{
			if(LanguageConfigurationData.Languages[i] == Language)
			{
				LanguageIndex = i;
				break;
			}
		}
		return LanguageIndex;
	}

	public bool IsValidLanguage(string Language)
	{
		// Dereferences the configuration without a check, so SetMainConfiguration must have been
		// called first.
		return (GetLanguageIndex(Language, MainConfigurationData.LanguageConfigurationData) != -1);
	}

	public int GetActiveLanguagesCount(LanguageConfiguration LanguageConfigurationData)
	{
		int LanguagesCount = 0;
		for(int i = 0; i < LanguageConfigurationData.LanguagesCount; i++)
		{
			// Counts true flags among the first LanguagesCount entries only.
			if(LanguageConfigurationData.IsActive[i])
			{
				LanguagesCount++;
			}
		}
		return LanguagesCount;
	}

	public void SubtituteVariables(ref string Text, string[] Variables, string[] Values)
	{
		if(Text == null)
		{
			Debug.LogError("Text was not supplied");
			return;
		}

		// Three characters is the shortest text that can hold a placeholder, "$" plus a one-letter
		// name plus "$".
		if(Text.Length < 3)
		{
			Debug.LogWarning("The text is too small to have variables for subtitution");
			return;
		}

		// Variables and values pair by index, so unequal lengths leave the text unchanged.
		if(Variables.Length != Values.Length)
		{
			Debug.LogError("Number of variables (" + Variables.Length + ") does not match the number of values (" + Values.Length + ")");
			return;
		}

		string[] Placeholders = new string[Variables.Length];

		//Wrap each variable name in '$'
		for(int i = 0; i < Variables.Length; i++)
		{
			if(Variables[i] == string.Empty)
			{
				Placeholders[i] = string.Empty;
			}
			else
			{
				// Example: variable score with value 10 turns "You got $score$" into "You got 10".
				Placeholders[i] = '$' + Variables[i] + '$';
			}
		}

		//Perform the subtitute
		for(int i = 0; i < Placeholders.Length; i++)
		{
			// Skipped because String.Replace rejects an empty search string.
			if(Placeholders[i] == string.Empty)
			{
				continue;
			}
			// Replacements run in order, so a value containing a later placeholder gets replaced
			// as well.
			Text = Text.Replace(Placeholders[i], Values[i]);
		}
	}

	private bool IsArabic(string Language)
	{
		return (Language == "ﻲﺑﺮﻋ");
	}

	/// <summary>
	/// Returns null when configuration is missing or the language is unknown; UseExtraFont reads
	/// ExtraFont instead of DefaultFont, both indexed like Languages.
	/// </summary>
	public Font GetLocalizedFont(string Language, bool UseExtraFont = false)
	{
		Font LocalizedFont = null;
		if(MainConfigurationData)
		{
			if(MainConfigurationData.LanguageConfigurationData)
			{
				int LanguageIndex = GetLanguageIndex(Language, MainConfigurationData.LanguageConfigurationData);

				if(LanguageIndex == -1)
				{
					// An unknown language answers no font, so callers keep theirs.
				}
				else if(UseExtraFont)
				{
					LocalizedFont = MainConfigurationData.LanguageConfigurationData.ExtraFont[LanguageIndex];
				}
				else
				{
					LocalizedFont = MainConfigurationData.LanguageConfigurationData.DefaultFont[LanguageIndex];
				}
			}
			else
			{
				Debug.LogError("Language configuration asset is not assigned");
			}
		}
		else
		{
			Debug.LogError("Main configuration asset is not assigned");
		}
		return LocalizedFont;
	}
}
