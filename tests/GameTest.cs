using System;
using System.IO;
using System.Reflection;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as `dotnet run --project play` does, with its saved files in a folder of its own
/// and the console captured, and drives it with the host's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter Output = new StringWriter();
	readonly TextWriter Console0 = Console.Out;
	protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Console.SetOut(Output);
		Application.persistentDataPath = Folder;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		UnityEngine.Random.InitState(7);
		NewProcess();
		Facebook.Unity.FB.LogOut();
	}

	/// <summary>What a new start of the program has: nothing loaded, no language asked yet.</summary>
	protected static void NewProcess()
	{
		GameStateManager.GD = new GameData();
		typeof(GameStateManager).GetField("IsDataLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		FirstTimeSettingLanguageChecker.IsFirstTimeSettingTheLangauge = false;
	}

	public void Dispose()
	{
		Console.SetOut(Console0);
		Engine.Reset();
		if (Directory.Exists(Folder))
			Directory.Delete(Folder, true);
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Host.Execute(command);
	}

	protected static GameObject Find(string name) => Host.Find(name);

	protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();

	/// <summary>A first start, through the splash and the language screen, to the garage.</summary>
	protected static void ToMainMenu()
	{
		Host.Start();
		Run("frames 120", "click LanguageSelection SelectLanguage", "click SceneHandler LoadScene MainMenu");
		FramesUntil("MainMenu");
	}

	/// <summary>Runs frames until the scene has loaded, then one more so that its scripts have started.</summary>
	static void FramesUntil(string scene)
	{
		for (int i = 0; i < 60 && UnityEngine.SceneManagement.SceneManager.ActiveScene != scene; i++)
			Run("frames 1");
		Assert.Equal(scene, UnityEngine.SceneManagement.SceneManager.ActiveScene);
		Run("frames 1");
	}

	/// <summary>From the garage into a race, three frames in.</summary>
	protected static void ToGame()
	{
		ToMainMenu();
		Run("click SceneHandler LoadScene Game");
		FramesUntil("Game");
		Run("frames 2");
	}
}
