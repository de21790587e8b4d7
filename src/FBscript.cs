/*
 * On Awake, gives its popups, loading indicator, reward amount and configuration to the
 * FacebookManager singleton. It registers OnLoginCallback to swap the login and logout buttons,
 * then applies the current login state at once. Login and screenshot sharing first check
 * connectivity and show a no-internet popup when offline. Both share actions log in first when no
 * one is logged in. checkLoginReminder counts calls made while logged out and shows a reminder
 * popup at a set interval.
 */
using UnityEngine;

/// <summary>
/// Holds the social login UI references and settings, and drives FacebookManager from the
/// Facebook buttons and popups.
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
    /// Static, so one value is shared by all instances.
    /// </summary>
    public static bool isRecap = false;

    void Awake() {
        FacebookManager.Instance.InitFB();
        FacebookManager.Instance.setFBLoading(fbLoading);
        FacebookManager.Instance.setPopUpRewardFirstTimeLogin(popUpRewardFirstTimeLogin);
        FacebookManager.Instance.setRewardFirstTimeLogin(rewardFirstTimeLogin);
        FacebookManager.Instance.setMainConfig(mainConfig);
        FacebookManager.Instance.OnLogin = OnLoginCallback;
        // Applies the login state that exists before any callback fires, so the buttons are right
        // from the first frame.
        OnLoginCallback(FacebookManager.Instance.IsLoggedIn);
    }

    public void Login() {
        if (!HasInternet()) {
            return;
        }
        FacebookManager.Instance.Login();
    }

    private void OnLoginCallback(bool IsLoggedIn) {
        if (FacebookLoginButton) {
            FacebookLoginButton.SetActive(!IsLoggedIn);
        }
        if (FacebookLogoutButton) {
            FacebookLogoutButton.SetActive(IsLoggedIn);
        }
    }

    public void Logout() {
        FacebookManager.Instance.logout();
        // The buttons are switched here directly, without relying on OnLogin.
        OnLoginCallback(false);
    }

    /// <summary>
    /// The upload uses the screenshot taken here.
    /// </summary>
    public void shareScreenShot() {
        if (!HasInternet()) {
            return;
        }
        takeScreenshot();
        if (FacebookManager.Instance.IsLoggedIn) {
            FacebookManager.Instance.postScreenshot();
        } else {
            FacebookManager.Instance.loginAndShareScreenshot();
        }
    }

    public void shareUnlockedCar() {
        if (FacebookManager.Instance.IsLoggedIn) {
            FacebookManager.Instance.shareUnlockedCar();
        } else {
            FacebookManager.Instance.loginAndShareUnlockedCar();
        }
    }

    /// <summary>
    /// Static, so it can be called without an instance.
    /// </summary>
    public static void takeScreenshot() {
        FacebookManager.takeScreenshot();
    }

    /// <summary>
    /// While logged out, shows the reminder on every loginReminderCount-th call.
    /// </summary>
    public void checkLoginReminder() {
        if (FacebookManager.Instance.IsLoggedIn) {
            return;
        }
        loginReminderCountTmp++;
        // With loginReminderCount 3, the popup appears on the 3rd, 6th and later calls; with 0 or
        // less, it appears on every call.
        if (loginReminderCountTmp >= loginReminderCount) {
            loginReminderCountTmp = 0;
            if (loginReminderPopup) {
                loginReminderPopup.SetActive(true);
            }
        }
    }

    bool HasInternet() {
        // Only NotReachable counts as offline; a carrier or local network connection passes.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            if (NoInternetErrorPopup) {
                NoInternetErrorPopup.SetActive(true);
            }
            return false;
        }
        return true;
    }

    void Update() {

    }
}
