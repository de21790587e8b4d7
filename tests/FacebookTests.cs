/*
 * Tests for the Facebook flow in the main menu, driven through the host commands that GameTest
 * provides. They cover the login reward, the login and logout buttons, sharing the recap
 * screenshot and an unlocked car, the no-internet popup and the login reminder count. Each test
 * reaches the menu with ToMainMenu and issues commands with Run. It then checks whether
 * GameObjects are active, what GameData holds and what the shares printed to the captured Output.
 */
using Facebook.Unity;
using Play;
using UnityEngine;
using Xunit;

public class FacebookTests : GameTest
{
	/// <summary>
	/// Reads activeSelf, the object's own flag, so a parent's state does not affect the result.
	/// </summary>
	static bool Shown(string name) => Find(name).activeSelf;

	[Fact]
	public void LoginRewardsOnceLogoutShowsTheLoginButtonAndTheRecapScreenshotIsShared()
	{
		ToMainMenu();
		Run("click Facebook Login");
		Assert.True(FB.IsLoggedIn);
		Assert.True(Shown("FacebookLogoutButton"));
		Assert.False(Shown("FacebookLoginButton"));
		Assert.True(Shown("RewardPopup"));
		// The first login grants 50 coins; the second login below must leave them at 50, so the
		// reward is given once.
		Assert.Equal(50, GameStateManager.GD.CollectedCoins);
		Run("click Facebook Logout");
		Assert.True(Shown("FacebookLoginButton"));
		Assert.False(Shown("FacebookLogoutButton"));
		Run("click Facebook Login");
		Assert.Equal(50, GameStateManager.GD.CollectedCoins);
		// NewProcess resets GD and the loaded flag, so whatever Load brings back must have come
		// from the save in Folder.
		NewProcess();
		GameStateManager.Load();
		Assert.False(GameStateManager.GD.isFirstTimeFBLogin);
		Assert.Equal(50, GameStateManager.GD.CollectedCoins);

		// Crashing into Car2 and opening the recap produces a screenshot to share; the three
		// frames let the recap screen become active.
		Run("click SceneHandler LoadScene Game", "frames 10", "collide Protagonist Car2", "click Main GoToRecapScreen", "frames 3");
		Assert.True(Shown("RecapScreen"));
		Run("click Facebook shareScreenShot");
		// The feed share prints its link and a picture URL that ends in a numeric photo id, which
		// the pattern requires.
		Assert.Matches(@"FB\.FeedShare link: \S+ picture: https://graph\.facebook\.com/stand-in/photos/\d+\.png", Output.ToString());
		Assert.Contains("Success on share", Output.ToString());
		Assert.False(Shown("FacebookLoading"));

		// A failed upload hides the loading indicator and shares nothing.
		Find("FacebookLoading").SetActive(true);
		// Calls the share callback directly with a failing result, so the error path runs without
		// a real upload.
		FacebookManager.Instance.shareScreenShot(new FailedUpload());
		Assert.False(Shown("FacebookLoading"));
		// Exactly one FB.FeedShare line means the failed upload added none beyond the earlier
		// successful share.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Output.ToString(), "FB.FeedShare"));
	}

	/// <summary>What the Graph API answers when an upload fails.</summary>
	sealed class FailedUpload : IResult
	{
		public string Error => "(#324) Requires upload file";
		public string RawResult => "{\"error\": \"(#324) Requires upload file\"}";
		public bool Cancelled => false;
	}

	[Fact]
	public void AnUnlockedCarIsSharedWithItsPictureOrTheFixedOne()
	{
		ToMainMenu();
		// The first car is shared with the fixed picture; after moving right to the next car, that
		// car's own picture URL is used.
		Run("click Facebook shareUnlockedCar");
		Assert.Contains("picture: http://media.caranddriver.com/", Output.ToString());
		Run("key RightArrow", "frames 30", "click Facebook shareUnlockedCar");
		Assert.Contains("picture: https://example.com/cars/jawad.png", Output.ToString());
	}

	[Fact]
	public void WithoutInternetLoginAndShareShowTheNoInternetPopup()
	{
		ToMainMenu();
		// Set after ToMainMenu, so the menu loads normally and only the Facebook actions find no
		// network.
		Application.internetReachability = NetworkReachability.NotReachable;
		Run("click Facebook Login");
		Assert.True(Shown("NoInternetPopup"));
		Assert.False(FB.IsLoggedIn);
		Assert.True(Shown("FacebookLoginButton"));
		Find("NoInternetPopup").SetActive(false);
		Run("click Facebook shareScreenShot");
		Assert.True(Shown("NoInternetPopup"));
		Assert.False(FB.IsLoggedIn);
		Assert.DoesNotContain("FB.FeedShare", Output.ToString());
	}

	[Fact]
	public void TheLoginReminderShowsOnTheThirdCallOnlyWhileLoggedOut()
	{
		ToMainMenu();
		// The reminder counts its calls: the first two show nothing and the third shows the popup;
		// after a login, three more calls show nothing.
		Run("click Facebook checkLoginReminder", "click Facebook checkLoginReminder");
		Assert.False(Shown("LoginReminderPopup"));
		Run("click Facebook checkLoginReminder");
		Assert.True(Shown("LoginReminderPopup"));
		Find("LoginReminderPopup").SetActive(false);
		Run("click Facebook Login", "click Facebook checkLoginReminder", "click Facebook checkLoginReminder", "click Facebook checkLoginReminder");
		Assert.False(Shown("LoginReminderPopup"));
	}
}
