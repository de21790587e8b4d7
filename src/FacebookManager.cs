/*
 * Wraps the Facebook SDK in a lazily created singleton that survives scene loads. It handles init,
 * login with read permissions, and a one-time coin reward on the first successful login. After
 * login it can go on to share. The screenshot path runs takeScreenshot, then postScreenshot for
 * publish permission, then a Graph upload, a lookup of the photo's source URL and a feed share.
 * The setters for the loading object, reward popup, reward amount and configuration must be called
 * before the flows that use them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity; 

public class FacebookManager : MonoBehaviour
{
	public Action<bool> OnLogin;

	static FacebookManager _instance;
	string AppLinkURL ="https://fb.me/YOUR_APP_LINK_ID";

	private static WWWForm wwwFormScreenShot;

	/// <summary>
	/// AddComponent runs Awake at once, and Awake assigns _instance, so the value returned here is
	/// already set.
	/// </summary>
	public static FacebookManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject ("FBManager");
				go.AddComponent<FacebookManager>();
			}
			return _instance;
		}

	}

	GameObject fbLoading;

	GameObject popUpRewardFirstTimeLogin;	
	int rewardFirstTimeLogin;
	MainConfiguration mainConfig;


	public bool IsLoggedIn
	{
		get 
		{
			return FB.IsLoggedIn; 
		}
	}

	/// <summary>
	/// Each new instance overwrites _instance, so the last one awakened is the one Instance
	/// returns.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad (gameObject);

		_instance = this;
	}
	
	/// <summary>
	/// Init is skipped once the SDK reports it is initialized. On completion, OnLogin subscribers
	/// receive the current login state.
	/// </summary>
	public void InitFB()
	{
		if (!FB.IsInitialized)
		{
			FB.Init(OnInitComplete, OnHideUnity, null);
		}
	}

	void OnInitComplete()
	{
		UpdateLoginInformation ();
	}

	/// <summary>
	/// Stops game time while the SDK hides the game and restores normal speed when it is shown
	/// again.
	/// </summary>
	void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown)
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
	}

	void UpdateLoginInformation()
	{
		Debug.Log ("FB Logging status: " + FB.IsLoggedIn);

		if (OnLogin != null)
		{
			OnLogin(FB.IsLoggedIn);
		}
	}

	public void Login()
	{
		List<string> perms = new List<string>(){"public_profile"};
		FB.LogInWithReadPermissions(perms, AuthCallBack);
	}

	/// <summary>
	/// An error is only logged and OnLogin is not raised. Any other result raises OnLogin, but the
	/// reward check runs only if the user is actually logged in.
	/// </summary>
	void AuthCallBack(ILoginResult result)
	{
		Debug.Log ("login result received");
		if (result.Error != null)
		{
			Debug.Log (result.Error);
		}else
		{
			UpdateLoginInformation ();

			// check if fb login for the first time
			if (FB.IsLoggedIn)
			{
				checkIfFirstTimeFBLogin();
			}
		}
	}

	public void loginAndShareScreenshot()
	{
		Debug.Log("loginAndShareScreenshot----------------------------------");
		List<string> perms = new List<string>(){"public_profile"};
		FB.LogInWithReadPermissions(perms, AuthAndShareCallBack);
	}

	/// <summary>
	/// Relies on takeScreenshot having already filled the static form that the upload sends.
	/// </summary>
	void AuthAndShareCallBack(ILoginResult result)
	{
		Debug.Log ("loginAndShareScreenshot----------------------------------");
		Debug.Log ("login result received");
		if (result.Error != null)
		{
			Debug.Log (result.Error);
		}else
		{
			UpdateLoginInformation ();

			// check if fb login for the first time
			if (FB.IsLoggedIn)
			{
				checkIfFirstTimeFBLogin();

				postScreenshot();
			}
		}
	}

	public void loginAndShareUnlockedCar()
	{
		List<string> perms = new List<string>(){"public_profile"};
		FB.LogInWithReadPermissions(perms, AuthAndShareUnlockedCarCallBack);
	}

	void AuthAndShareUnlockedCarCallBack(ILoginResult result)
	{
		Debug.Log ("login result received");
		if (result.Error != null)
		{
			Debug.Log (result.Error);
		}else
		{
			UpdateLoginInformation ();

			// check if fb login for the first time
			if (FB.IsLoggedIn)
			{
				checkIfFirstTimeFBLogin();

				shareUnlockedCar();
			}
		}
	}

	// take screenshot
	public static void takeScreenshot()
	{
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		byte[] bytes = tex.EncodeToPNG();
		Destroy(tex);
		wwwFormScreenShot = new WWWForm();
		string strName = "pic_" + Time.time + ".png";
		
		wwwFormScreenShot.AddBinaryData("image", bytes, strName);
	}

	public void postScreenshot()
	{
		// publish permission
		List<string> perms = new List<string>(){"publish_actions"};
		FB.LogInWithPublishPermissions(perms, AuthPublishcallback);
	}

	/// <summary>
	/// On error, the raw result's "error" field is compared with the different-user message. A
	/// match logs out and restarts the login-and-share flow, and any other error is only logged. On
	/// success the stored form is posted to me/photos with no_story set.
	/// </summary>
	public void AuthPublishcallback(IResult result)
	{
		if (result.Error != null) {

			Debug.Log ("error-----------------------------");
			JSONObject json = new JSONObject (result.RawResult);

			string error = json.GetField("error").str;
			if(error == "User logged in as different Facebook user."){
				Debug.Log ("************************************");
				logout();
				loginAndShareScreenshot();

			}
		}
		else {
			Debug.Log("auth publish callback");

			Debug.Log("publish permission granted");

			fbLoading.SetActive(true);

			Debug.Log("trying to post screenshot");
			FB.API("me/photos?no_story=true", HttpMethod.POST, shareScreenShot, wwwFormScreenShot);
		}
	}

	public void shareScreenShot(IResult result)
	{
		Debug.Log ("result post id :");

		Debug.Log (result.RawResult);

		// A failed upload has no id: the loading indicator is hidden and nothing is shared.
		if (result.Error != null)
		{
			fbLoading.SetActive(false);
			return;
		}

		JSONObject json = new JSONObject (result.RawResult);

		string id = json.GetField ("id").str;

		// Asks the Graph API for the uploaded photo's source field, which getScreenShotUrl then
		// shares.
		FB.API("https://graph.facebook.com/" + id + "?fields=source", HttpMethod.GET, getScreenShotUrl);
	}

	public void getScreenShotUrl(IResult result){

		fbLoading.SetActive(false);

		Debug.Log (result);

		JSONObject json = new JSONObject (result.RawResult);
		
		string source = json.GetField ("source").str;

		// Unescapes JSON slashes, e.g. "a\/b.jpg" becomes "a/b.jpg", so the value parses as a Uri.
		source = source.Replace ("\\/", "/");

		Debug.Log ("----------URL :" + source);

		FB.FeedShare (
			string.Empty,
			new Uri(AppLinkURL),
			"Play Z7am",
			"Z7aam",
			"Example Studio",
			new Uri(source),
			string.Empty,
			ShareCallback
		);

	}

	/// <summary>
	/// Only logs. Cancellation is checked before error, so a cancelled result never reports an
	/// error.
	/// </summary>
	private void ShareCallback(IResult result) {
		if (result.Cancelled) {
			Debug.Log("Share Cancelled");
		} else if (!string.IsNullOrEmpty(result.Error)) {
			Debug.Log ("Error on share!");
		} else if (!string.IsNullOrEmpty(result.RawResult)) {
			Debug.Log ("Success on share");
		}
	}


	public void shareUnlockedCar()
	{
		string url = string.Empty;

		// The index is the current garage selection and must be within GarageCarsShareUrls.
		// mainConfig must already be set through setMainConfig.
		if(mainConfig.VehiclesConfigurationData.GarageCarsShareUrls[ItemSelectionManager.CurrentSelectedItemIndex] != string.Empty)
		{
			url = mainConfig.VehiclesConfigurationData.GarageCarsShareUrls[ItemSelectionManager.CurrentSelectedItemIndex];
		}
		else
		{
			// in case he clicked on unlock without unlocking then he wants to share
			url = "http://media.caranddriver.com/images/media/267452/2009-audi-tt-20-tdi-quattro-photo-185265-s-450x274.jpg";
		}

		FB.FeedShare (
			string.Empty,
			new Uri (AppLinkURL),
			"Play Z7am",
			"Z7aam",
			"Example Studio",
			new Uri(url),
			string.Empty,
			shareUnlockedCarCallback
		);
	}

	private void shareUnlockedCarCallback(IResult result) {
		if (result.Cancelled) {
			Debug.Log("Share Cancelled");
		} else if (!string.IsNullOrEmpty(result.Error)) {
			Debug.Log ("Error on share!");
		} else if (!string.IsNullOrEmpty(result.RawResult)) {
			Debug.Log ("Success on share");
		}
	}



	public void logout()
	{
		FB.LogOut();
	}

	public void setFBLoading(GameObject fbl){
		fbLoading = fbl;
	}


	public void checkIfFirstTimeFBLogin(){
		Debug.Log(  "--------------checkIfFirstTimeFBLogin" + GameStateManager.GD.isFirstTimeFBLogin);

		// Clears the flag and saves before showing the popup, so the reward is granted once. For
		// example, a reward of 100 on 250 coins leaves 350.
		if(GameStateManager.GD.isFirstTimeFBLogin){
			// add the reward coins and show pop up
			GameStateManager.GD.isFirstTimeFBLogin = false;

			GameStateManager.GD.CollectedCoins += rewardFirstTimeLogin;
			GameStateManager.Save ();

			popUpRewardFirstTimeLogin.SetActive(true);
		}
	}

	public void setPopUpRewardFirstTimeLogin(GameObject popUp){
		popUpRewardFirstTimeLogin = popUp;
	}

	public void setRewardFirstTimeLogin(int reward){
		rewardFirstTimeLogin = reward;
	}

	public void setMainConfig(MainConfiguration mc){
		mainConfig = mc;
	}
}
