/*
 * ScriptableObject asset holding language names, text IDs, translations and per-entry expansion
 * flags.
 */
using UnityEngine;

public class TextConfiguration : ScriptableObject
{
	public int LanguagesCount;
	public string[] Languages;

	public int TextCount;
	public string[] TextIDs;
	public string[] Translations;

	public bool[] IsExpanded;
}
