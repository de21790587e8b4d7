using UnityEngine;

public class LanguageConfiguration : ScriptableObject
{
	// Number of languages being supported by the game
	public int LanguagesCount;

	// List of supported languages
	public string[] Languages;

	/// <summary>
	/// Must match an entry in Languages, otherwise selection falls back to the first language.
	/// </summary>
	public string DefaultLanguageName = string.Empty;

	// Values to state if a language is active or not
	public bool[] IsActive;

	public Font[] DefaultFont;

	// This is useful for languages that need a special font not supported by the default one
	public Font[] ExtraFont;
}
