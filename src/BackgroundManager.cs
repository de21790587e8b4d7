/*
 * Holds parallel lists of background names and objects, and shows only the backgrounds whose name
 * matches, after hiding all the others.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
	public int BackgroundCount;
	public string[] BackgroundNameList;
	public GameObject[] BackgroundGameObjectList;
		
	public void Enable (string BackgroundName)
	{
		int i;
		
		DisableAll ();
		// Only the first BackgroundCount entries are scanned. Each entry whose name matches is
		// activated, so duplicate names enable several objects, and an unknown name leaves
		// everything hidden.
		for (i = 0; i < BackgroundCount; i++) {
			if (i < BackgroundNameList.Length) {
				if (BackgroundNameList [i] == BackgroundName) {
					if (i < BackgroundGameObjectList.Length) {
						BackgroundGameObjectList [i].SetActive (true);
					} else {
						Debug.LogError ("Index is out of range");
					}
				}
			} else {
				Debug.LogError ("Index is out of range");
			}
		}
	}
	
	void DisableAll ()
	{
		int i;
		
		for (i = 0; i < BackgroundCount; i++) {
			if (i < BackgroundGameObjectList.Length) {
				BackgroundGameObjectList [i].SetActive (false);
			} else {
				Debug.LogError ("Index is out of range");
			}
		}
	}
}
