/*
 * Tests for the splash, language, city, garage, credits, share and exit parts of the menus. Each
 * test starts the game through Host and reads UI Text labels, Animator flags, Scrollbar values and
 * the GameData.json file in the test's Folder. Saved parses that file each time it is called, so
 * it shows what reached disk rather than what GameStateManager.GD holds. Active uses
 * activeInHierarchy, so a button under an inactive parent counts as hidden.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Play;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	GameData Saved() => JsonUtility.FromJson<GameData>(File.ReadAllText(Path.Combine(Folder, "GameData.json")));

	static string TextOf(string name) => Get<Text>(name).text;

	static bool[] Active(params string[] names) => names.Select(n => Find(n).activeInHierarchy).ToArray();

	[Fact]
	public void TheSplashShowsFullProgressThenAFirstStartAsksTheLanguageAndTheNextGoesToTheMenu()
	{
		Host.Start();
		HashSet<string> scenes = new HashSet<string>();
		List<string> shown = new List<string>();
		// Steps one frame at a time, for at most 200 frames, recording each scene seen and each
		// value the Percentage label shows, until the language screen is active.
		for (int i = 0; i < 200 && SceneManager.ActiveScene != "LanguageSelection"; i++)
		{
			Run("frames 1");
			scenes.Add(SceneManager.ActiveScene);
			// Checked before reading because the label is absent outside the splash.
			if (Find("Percentage"))
				shown.Add(TextOf("Percentage"));
		}
		Assert.Contains("SponsorSplash", scenes);
		// Distinct keeps first-seen order, so this checks that the label starts empty and climbs
		// through these steps in order.
		Assert.Equal(new[] { "", "0%", "33%", "66%", "100%" }, shown.Distinct());
		Assert.Equal("LanguageSelection", SceneManager.ActiveScene);

		// NewProcess clears the in-memory state but keeps the files in Folder, so the second start
		// reads the first start's save and goes to the menu instead of the language screen.
		NewProcess();
		Host.Start();
		Run("frames 120");
		Assert.Equal("MainMenu", SceneManager.ActiveScene);
	}

	[Fact]
	public void TheChosenLanguageIsSavedAndTheLanguageButtonMovesToTheNext()
	{
		Host.Start();
		// NextLanguage steps from the default language to French; SelectLanguage sets GD.Language
		// and also writes it to the save.
		Run("frames 120", "click LanguageSelection NextLanguage");
		Assert.Equal("Français", TextOf("LanguageText"));
		Run("click LanguageSelection SelectLanguage");
		Assert.Equal("Français", GameStateManager.GD.Language);
		Assert.Equal("Français", Saved().Language);

		// In the menu, ChangeLanguage moves to the next language. The stored name and the shown
		// label differ here, and the font is named after the stored name plus " Default".
		Run("click SceneHandler LoadScene MainMenu", "frames 4", "click LanguageButton ChangeLanguage");
		Text label = Get<Text>("LanguageText");
		Assert.Equal("ﻲﺑﺮﻋ", GameStateManager.GD.Language);
		Assert.Equal("العربية", label.text);
		Assert.Equal("ﻲﺑﺮﻋ Default", label.font.name);
	}

	[Fact]
	public void LabelsShowTheTranslationAndFontOfTheLanguageAndVariablesAreSubstituted()
	{
		Host.Start();
		Run("frames 120");
		Assert.Equal("Choose your language", TextOf("Title"));
		Assert.Equal("English Default", Get<Text>("Title").font.name);
		// PreviousLanguage steps the other way from the default, to Darija, whose translation and
		// font the Play label then uses.
		Run("click LanguageSelection PreviousLanguage", "click LanguageSelection SelectLanguage", "click SceneHandler LoadScene MainMenu", "frames 4");
		Assert.Equal("L3eb", TextOf("PlayLabel"));
		Assert.Equal("Darija Default", Get<Text>("PlayLabel").font.name);

		string text = "$player$ scored $score$";
		// Each $name$ placeholder is replaced by the value at the same index: player becomes Ali
		// and score becomes 120.
		LocalizationManager.Instance.SubtituteVariables(ref text, new[] { "player", "score" }, new[] { "Ali", "120" });
		Assert.Equal("Ali scored 120", text);
	}

	[Fact]
	public void AMissingTextAnswersItsIdAndAnUnknownLanguageHasNoFont()
	{
		Host.Start();
		// After one frame no language has been chosen yet, and asking for that language's font
		// gives null.
		Run("frames 1");
		Assert.Equal(string.Empty, GameStateManager.GD.Language);
		Assert.Null(LocalizationManager.Instance.GetLocalizedFont(GameStateManager.GD.Language));
		Run("frames 120");
		// The 120 frames run the language screen while no language is set, and nothing may log an
		// exception.
		Assert.DoesNotContain("Exception", Output.ToString());
		// An id with no translation is returned unchanged.
		Assert.Equal("ID_Nothing", LocalizationManager.Instance.GetLocalizedText("ID_Nothing", "English"));
		Assert.Null(LocalizationManager.Instance.GetLocalizedFont("Klingon", true));
	}

	[Fact]
	public void TheCityPickerShowsAndMarksTheCityWrapsAroundAndSavesTheChoice()
	{
		ToMainMenu();
		// Casablanca is shown first. OnSelectNext shows Rabat and moves the IsSelected animator
		// flag from Casablanca's map marker to Rabat's.
		Assert.Equal("Casablanca", TextOf("CityText"));
		Run("click CitySelection OnSelectNext");
		Assert.Equal("Rabat", TextOf("CityText"));
		Assert.True(Get<Animator>("Map Rabat").GetBool("IsSelected"));
		Assert.False(Get<Animator>("Map Casablanca").GetBool("IsSelected"));
		// UpdateCurrentCity commits the shown city, after which the save file holds Rabat.
		Run("click CitySelection UpdateCurrentCity");
		Assert.Equal("Rabat", Saved().SelectedCity);

		// Two steps back from Rabat pass Casablanca and wrap around to Marrakech.
		Run("click CitySelection OnSelectPrevious", "click CitySelection OnSelectPrevious");
		Assert.Equal("Marrakech", TextOf("CityText"));
		Assert.True(Get<Animator>("Map Marrakech").GetBool("IsSelected"));
	}

	[Fact]
	public void TheGarageBrowsesByKeySwipeOrTapShowingNamePriceAndStars()
	{
		ToMainMenu();
		// RightArrow shows the second car, Jawad, priced at 100 with two stars; with fewer coins
		// than that, only the locked button is shown.
		Run("key RightArrow");
		Assert.Equal("Jawad", TextOf("CarName"));
		Assert.Equal(new[] { false, false, true }, Active("PlayButton", "BuyButton", "LockedButton"));
		Assert.Equal("100", TextOf("LockedButton Text"));
		Assert.Equal(new[] { true, true, false }, Active("Star1", "Star2", "Star3"));

		// A leftward swipe of 300 returns to the first car after a frame, the taps step the same
		// way, and a 10-unit swipe does not change the car.
		Run("swipe -300 0", "frames 1");
		Assert.Equal("L'9irch", TextOf("CarName"));
		Assert.True(Find("PlayButton").activeSelf);
		Run("click Cars TapRight", "frames 1");
		Assert.Equal("Jawad", TextOf("CarName"));
		Run("click Cars TapLeft", "frames 1", "swipe 10 0", "frames 1");
		Assert.Equal("L'9irch", TextOf("CarName"));

		// With exactly the price, 100, the buy button replaces the locked one once the key press
		// refreshes the buttons.
		GameStateManager.GD.CollectedCoins = 100;
		Run("key RightArrow");
		Assert.Equal(new[] { false, true, false }, Active("PlayButton", "BuyButton", "LockedButton"));
		Assert.Equal("100", TextOf("BuyButton Text"));
	}

	[Fact]
	public void BuyingACarUnlocksItTakesTheCoinsReportsItAndKeepsItSelected()
	{
		ToMainMenu();
		GameStateManager.GD.CollectedCoins = 150;
		// Buying Jawad out of 150 coins costs 100 and leaves 50; the purchase reports an
		// achievement and an analytics event carrying the car's name and the value 2.
		Run("key RightArrow", "click Cars Buy");
		Assert.False(GameStateManager.GD.GetLockingStatus(1));
		Assert.Equal(50, GameStateManager.GD.CollectedCoins);
		Assert.True(Find("PlayButton").activeSelf);
		Assert.Contains("Game services: achievement YOUR_ACHIEVEMENT_ID_2", Output.ToString());
		Assert.Equal(("Vehicles Unlocking", "Unlock", "Jawad", 2L), Analytics.Events.Last());

		// The purchase alone does not store the selection: AdjustCarIndexInGameData sets index 1
		// and SaveGameState writes it with the unlock and the coins.
		Run("click Cars AdjustCarIndexInGameData", "click Cars SaveGameState");
		GameData saved = Saved();
		Assert.Equal(1, saved.CurrentSelectedCarIndex);
		Assert.False(saved.VehicleInfoList[1].IsLocked);
		Assert.Equal(50, saved.CollectedCoins);
	}

	[Fact]
	public void ACarBeyondTheCoinsStaysLockedUnselectableAndTheLastOneBoughtReportsAllVehicles()
	{
		ToMainMenu();
		GameStateManager.GD.CollectedCoins = 299;
		// LeftArrow from the first car wraps to the last, index 2, which costs more than 299.
		// Buying it and adjusting the index change nothing, and car 0 stays selected.
		Run("key LeftArrow", "click Cars Buy", "click Cars AdjustCarIndexInGameData");
		Assert.True(GameStateManager.GD.GetLockingStatus(2));
		Assert.Equal(299, GameStateManager.GD.CollectedCoins);
		Assert.Equal(0, GameStateManager.GD.CurrentSelectedCarIndex);

		// With 400 coins the last car is bought, but Jawad is still locked. The all-vehicles
		// achievement therefore comes only when LeftArrow reaches Jawad and that purchase leaves
		// no car locked.
		GameStateManager.GD.CollectedCoins = 400;
		Run("click Cars Buy");
		Assert.DoesNotContain("YOUR_ACHIEVEMENT_ID_ALL_VEHICLES", Output.ToString());
		Run("key LeftArrow", "click Cars Buy");
		Assert.Equal(0, GameStateManager.GD.GetLockedVehiclesCount());
		Assert.Contains("Game services: achievement YOUR_ACHIEVEMENT_ID_ALL_VEHICLES", Output.ToString());
	}

	[Fact]
	public void ConfettiShowsOnlyForTheSelectedCar()
	{
		ToMainMenu();
		Run("key RightArrow", "click Confetti Enable");
		// After Enable, only the confetti of the shown car, Jawad, is active.
		Assert.Equal(new[] { false, true, false }, Active("Confetti L'9irch", "Confetti Jawad", "Confetti Al Mo9ana3"));
	}

	[Fact]
	public void CreditsScrollUnlessHeldTheShadowCopiesTheCarNameAndTheFrameRateIsMeasured()
	{
		ToMainMenu();
		Scrollbar credits = Get<Scrollbar>("CreditsScrollbar");
		float start = credits.value;
		Run("frames 10");
		// Over ten frames the credits scrollbar value drops by between 0.01 and 0.02.
		Assert.InRange(credits.value, start - 0.02f, start - 0.01f);
		// Holding the mouse button stops the scrolling: one frame lets it take effect, then ten
		// more frames leave the value unchanged.
		Engine.SetMouse(true, Vector3.zero);
		Run("frames 1");
		float held = credits.value;
		Run("frames 10");
		Assert.Equal(held, credits.value);
		Engine.SetMouse(false, Vector3.zero);

		Run("key RightArrow", "frames 1");
		// The shadow label copies the car name one frame after the change.
		Assert.Equal("Jawad", TextOf("CarNameShadow"));

		// After 60 frames, "show FPS" prints the measured rate, which must read between 59 and 61.
		Run("frames 60", "show FPS");
		float fps = float.Parse(Regex.Match(Output.ToString(), @"CurrentFPS = ([\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
		Assert.InRange(fps, 59, 61);
	}

	[Fact]
	public void SharingSendsTheLocalizedMessageAndStoreLinkWithoutFormattingTags()
	{
		ToMainMenu();
		// ChangeLanguage from English selects French. Share then sends the French message and the
		// store link as plain text with no <b> tags left in it.
		Run("click LanguageButton ChangeLanguage", "click ShareButton Share");
		Assert.Equal("Français", GameStateManager.GD.Language);
		Assert.Contains("Android: intent started: action ACTION_SEND, type text/plain, extras [EXTRA_TEXT=Essaie ce jeu de course, télécharge-le!\nhttps://play.google.com/store/apps/details?id=com.example.racing; EXTRA_SUBJECT=Joue avec moi]", Output.ToString());
		Assert.DoesNotContain("<b>", Output.ToString());
	}

	[Fact]
	public void AFirstStartAsksTheDeviceCountryAndTheModifierSetsMaWithoutSaving()
	{
		Host.Start();
		// Start alone asks the device for its country through the Android bridge. The modifier
		// then puts ma into GD.CountryCode in memory only, so the saved file keeps no code.
		Assert.Contains("Android: com.dravoto.z7am.Ads.country(", Output.ToString());
		Assert.Equal("ma", GameStateManager.GD.CountryCode);
		Assert.Equal(string.Empty, Saved().CountryCode);
	}

	[Fact]
	public void ExitQuitsTheGame()
	{
		ToMainMenu();
		// ExitGame requests the engine to quit, and the host then reports that it has finished.
		Run("click ExitButton ExitGame");
		Assert.True(Engine.QuitRequested);
		Assert.True(Host.IsFinished);
	}
}
