using UnityEngine;

/// <summary>
/// Holds the social login UI references and settings. Every method body here is empty, so none of
/// them does anything yet.
/// </summary>
public class FBscript : MonoBehaviour {

    public GameObject FacebookLoginButton;
    public GameObject FacebookLogoutButton;

    public GameObject NoInternetErrorPopup;

    public GameObject popUpRewardFirstTimeLogin;

    public GameObject fbLoading;

    public GameObject loginReminderPopup;

    public MainConfiguration mainConfig;

    public int rewardFirstTimeLogin;

    public int loginReminderCount = 0;

    int loginReminderCountTmp;

    /// <summary>
    /// Static, so its value is shared by every instance and survives scene loads.
    /// </summary>
    public static bool isRecap = false;

    void Awake() {
    }

    public void Login() {
    }

    private void OnLoginCallback(bool IsLoggedIn) {
    }

    public void Logout() {
    }

    public void shareScreenShot() {
    }

    public void shareUnlockedCar() {
    }

    public static void takeScreenshot() {
    }

    public void checkLoginReminder() {
    }

    void Update() {

    }
}
