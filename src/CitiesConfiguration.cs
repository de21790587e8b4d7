/*
 * Asset of parallel per-city arrays covering Count cities: name, text id, initial lock state,
 * price and an expanded flag.
 */
using UnityEngine;

public class CitiesConfiguration : ScriptableObject
{
	public int Count;
	public string[] Name;
	public string[] TextID;
	public bool[] IsInitiallyLocked;
	public int[] Price;
    public bool[] IsExpanded;
}
