/*
 * On Awake, replaces the stored country code with the configured one and logs both values. The
 * change is written to saved data only when IsTemporary is false.
 */
using UnityEngine;

public class CountryCodeModifier : MonoBehaviour {

    public string CountryCode = "ma";
    public bool IsTemporary = true;

    void Awake() {
        Debug.Log("Country Code (Before): " + GameStateManager.GD.CountryCode);
        GameStateManager.GD.CountryCode = CountryCode;
        Debug.Log("Country Code (After): " + GameStateManager.GD.CountryCode);
        if (IsTemporary == false) {
            GameStateManager.Save();
        }
    }
}
