/*
 * Tests for the race scene, each driven by host commands after ToGame. They cover lane changes by
 * key, swipe and tap, boost and brake, the timed speed rise, crashes and side scrapes, the
 * invincibility and magnet pickups, the recap screenshot and replay. The helpers read positions,
 * rigidbody constraints, material whiteness and the spawned coins straight from the scene objects.
 * CrashAndRecap collides with a car and ends the continue countdown at once, which brings up the
 * recap.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

public class RaceTests : GameTest
{
	static float LaneWidth => Get<Main>("Main").LaneWidth;
	static float X(string name) => Find(name).transform.position.x;
	static SpeedController Speed => Get<SpeedController>("Protagonist");
	static RigidbodyConstraints Constraints(string name) => Get<Rigidbody>(name).constraints;
	static bool Shown(string name) => Find(name).activeSelf;
	/// <summary>
	/// Collects _Whiteness from every material of every renderer under the car, so the pickup
	/// checks cover all of its parts.
	/// </summary>
	static float[] Whiteness => Find("Protagonist").GetComponentsInChildren<MeshRenderer>().SelectMany(r => r.materials).Select(m => m.GetFloat("_Whiteness")).ToArray();
	/// <summary>
	/// Spawned coins ordered by increasing z along the road.
	/// </summary>
	static GameObject[] Coins => Engine.Objects.Where(o => o.name == "Coin(Clone)").OrderBy(o => o.transform.position.z).ToArray();

	static void CrashAndRecap(string car) => Run("collide Protagonist " + car, "frames 1", "click ContinueProgressBar OnAnimationFinish");

	[Fact]
	public void AnArrowKeyASwipeAndATapEachMoveTheCarOneLane()
	{
		ToGame();
		float x0 = X("Lanes");
		Run("key LeftArrow");
		// The key and the swipe move the lanes with no frame run, while the tap is given one; the
		// protagonist's x follows the lanes.
		Assert.Equal(x0 - LaneWidth, X("Lanes"));
		Run("click Lanes TapRight", "frames 1");
		Assert.Equal(x0, X("Lanes"));
		Run("swipe 300 0");
		Assert.Equal(x0 + LaneWidth, X("Lanes"));
		Assert.Equal(x0 + LaneWidth, X("Protagonist"));
	}

	[Fact]
	public void SwipesGoByTheirSectorDiagonalsCountSidewaysAndShortOnesAreTaps()
	{
		ToGame();
		float x0 = X("Lanes");
		// A swipe of 300 right and 120 up still counts as sideways and moves one lane. A 45-degree
		// swipe left and down also moves a lane and leaves the speed state Idle.
		Run("swipe 300 120");
		Assert.Equal(x0 + LaneWidth, X("Lanes"));
		Run("swipe -300 -300");
		Assert.Equal(x0, X("Lanes"));
		Assert.Equal(SpeedController.State.Idle, Speed.GetCurrentState());
		// A mostly upward swipe boosts without changing lane.
		Run("swipe 100 300");
		Assert.Equal(x0, X("Lanes"));
		Assert.Equal(SpeedController.State.Boost, Speed.GetCurrentState());
		// A 40-unit sideways swipe leaves the lane unchanged.
		Run("frames 60", "swipe -40 0");
		Assert.Equal(x0, X("Lanes"));
	}

	[Fact]
	public void NoLaneMoveOffTheGroundNorPastTheEdgeLane()
	{
		ToGame();
		float x0 = X("Lanes");
		// Off the road no lane change happens. Touching the road again allows it, and three left
		// moves stop after two lanes at the edge.
		Run("leave Protagonist Road1", "key LeftArrow");
		Assert.Equal(x0, X("Lanes"));
		Run("collide Protagonist Road1", "key LeftArrow", "key LeftArrow", "key LeftArrow");
		Assert.Equal(x0 - 2 * LaneWidth, X("Lanes"));
	}

	[Fact]
	public void BoostAndBrakeChangeTheSpeedWithCameraAndNozzleAndTheCarDrivesAtItsSpeed()
	{
		ToGame();
		// The boost and brake amounts are read from entry 0 of the vehicle configuration, the car
		// driven here.
		VehiclesConfiguration vehicles = Host.Config.VehiclesConfigurationData;
		float s0 = Speed.GetCurrentSpeed(), fov0 = Get<Camera>("MainCamera").fieldOfView, z0 = Find("Protagonist").transform.position.z;
		Run("frames 60");
		// Sixty frames carry the car about one second's travel at the starting speed, within 3
		// percent.
		Assert.InRange(Find("Protagonist").transform.position.z - z0, s0 * 0.97f, s0 * 1.03f);

		Run("key UpArrow");
		// Boost shows the nozzle and narrows the camera's field of view within ten frames; after
		// 31 frames the speed sits within 0.1 below the boosted target.
		Assert.True(Shown("SubNozzle"));
		Run("frames 10");
		Assert.True(Get<Camera>("MainCamera").fieldOfView < fov0);
		Run("frames 21");
		float boosted = s0 + vehicles.BoostSpeedIncrement[0];
		Assert.InRange(Speed.GetCurrentSpeed(), boosted - 0.1f, boosted);

		Run("key DownArrow");
		// Brake hides the nozzle, and 31 frames later the speed sits within 0.1 below the boosted
		// speed minus the brake decrement.
		Assert.False(Shown("SubNozzle"));
		Run("frames 31");
		Assert.InRange(Speed.GetCurrentSpeed(), boosted - vehicles.BreakSpeedDecrement[0] - 0.1f, boosted - vehicles.BreakSpeedDecrement[0]);
	}

	[Fact]
	public void TheSpeedRisesAfterTenSecondsOfControlAndNotAfterACrash()
	{
		ToGame();
		float n0 = Speed.NormalSpeed, rise = Speed.SpeedIncrementPercentage;
		// The rise comes after 600 frames, about ten seconds. At 590 the normal speed is
		// unchanged; at 600 both normal and current speed have grown by SpeedIncrementPercentage,
		// compared to three decimals.
		Run("frames 590");
		Assert.Equal(n0, Speed.NormalSpeed);
		Run("frames 10");
		Assert.Equal(n0 + rise, Speed.NormalSpeed, 3);
		Assert.Equal(n0 + rise, Speed.GetCurrentSpeed(), 3);

		// After a crash control is off: the boost key is ignored, the state stays Idle and 600
		// more frames bring no further rise.
		Run("collide Protagonist Car2", "key UpArrow", "frames 600");
		Assert.Equal(n0 + rise, Speed.NormalSpeed, 3);
		Assert.Equal(SpeedController.State.Idle, Speed.GetCurrentState());
	}

	[Fact]
	public void ACrashInTheSameLaneEndsTheRunTumblesBothCarsAndStartsTheEffect()
	{
		ToGame();
		// Hitting Car2 in the same lane opens the continue screen, disables control and frees both
		// rigidbodies; the collision effect's Start flag is set one frame later.
		Run("collide Protagonist Car2");
		Assert.True(Shown("ContinueScreen"));
		Assert.False(Speed.IsControlEnabled);
		Assert.Equal(RigidbodyConstraints.None, Constraints("Protagonist"));
		Assert.Equal(RigidbodyConstraints.None, Constraints("Car2"));
		Run("frames 1");
		Assert.True(Get<Animator>("CollisionEffect").GetBool("Start"));
	}

	[Fact]
	public void ASideScrapeRewardsOneCoinOncePerCarAndTheRunGoesOn()
	{
		ToGame();
		int coins = GameStateManager.GD.CollectedCoins;
		// A second contact with the same car is not counted again, so the counter stays 1, the
		// coin icon shows and control stays on.
		Run("collide Protagonist Car1", "collide Protagonist Car1");
		Assert.True(Shown("SideHitCoin"));
		Assert.Equal(1, Get<DeathDetection>("Protagonist").SideHitCounter);
		Assert.False(Shown("ContinueScreen"));
		Assert.True(Speed.IsControlEnabled);

		CrashAndRecap("Car2");
		// After the recap, the coins are one more than at the start, the scrape's coin.
		Assert.Equal(coins + 1, GameStateManager.GD.CollectedCoins);
	}

	[Fact]
	public void ASideContactWithAProhibitedCarCrashesAndTrafficCarsTumbleEachOther()
	{
		ToGame();
		// Two traffic cars colliding free each other's constraints without ending the run.
		Run("collide Car1 Car2");
		Assert.Equal(RigidbodyConstraints.None, Constraints("Car1"));
		Assert.Equal(RigidbodyConstraints.None, Constraints("Car2"));
		Assert.False(Shown("ContinueScreen"));

		// Side contact with Car3 ends the run instead of scraping: no coin is shown and the
		// counter stays 0.
		Run("collide Protagonist Car3");
		Assert.True(Shown("ContinueScreen"));
		Assert.False(Shown("SideHitCoin"));
		Assert.Equal(0, Get<DeathDetection>("Protagonist").SideHitCounter);
	}

	[Fact]
	public void InvincibilityWhitensTheCarAndTheMagnetPullsTheCollectablesInReach()
	{
		ToGame();
		Run("frames 80");
		// After 80 frames Coins[1] lies within MagnetRadius of the car; Coins[2], further along,
		// stays out of the magnet's pull.
		GameObject near = Coins[1], far = Coins[2];
		Assert.InRange(Vector3.Distance(near.transform.position, Find("Protagonist").transform.position), 0, Get<Main>("Main").MagnetRadius);
		Run("trigger Invincibility Protagonist", "trigger Magnet Protagonist", "frames 5");

		Assert.True(Get<Main>("Main").IsProtagonistInvincible);
		Assert.All(Whiteness, w => Assert.True(w > Get<WhitenessEffectHandler>("Protagonist").NormalWhiteness));
		// The magnet works by enabling a Follower on each coin within reach, targeting the car.
		Assert.True(near.GetComponent<Follower>().enabled);
		Assert.Same(Find("Protagonist").transform, near.GetComponent<Follower>().Target);
		Assert.False(far.GetComponent<Follower>().enabled);
	}

	[Fact]
	public void ACrashWhileInvincibleIsSurvivedAndBothPickupsWearOff()
	{
		ToGame();
		// While invincible, a hit with Car2 ends nothing and the magnet keeps pulling.
		Run("frames 80", "trigger Invincibility Protagonist", "trigger Magnet Protagonist", "frames 5", "collide Protagonist Car2");
		Assert.False(Shown("ContinueScreen"));
		Assert.True(Speed.IsControlEnabled);
		Assert.Contains(Coins, c => c.GetComponent<Follower>().enabled);

		// 300 frames later both pickups have worn off: every material is back to normal whiteness,
		// no Follower is enabled, and the next crash ends the run.
		Run("frames 300");
		Assert.False(Get<Main>("Main").IsProtagonistInvincible);
		Assert.All(Whiteness, w => Assert.Equal(Get<WhitenessEffectHandler>("Protagonist").NormalWhiteness, w));
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Follower>(), f => f.enabled);
		Run("collide Protagonist Car3");
		Assert.True(Shown("ContinueScreen"));
	}

	[Fact]
	public void TheRecapSavesThePickedCoinAndWritesTheScoreScreenshotToShare()
	{
		ToGame();
		int coins = GameStateManager.GD.CollectedCoins;
		// The car's z is read before the recap because the score is z floored and padded to six
		// digits, so a z of 123.7 gives 000123.
		Run("frames 60", "trigger \"Coin(Clone)\" Protagonist", "frames 1", "collide Protagonist Car2", "frames 1");
		float z = Find("Protagonist").transform.localPosition.z;
		Run("click ContinueProgressBar OnAnimationFinish");

		Assert.False(Shown("ContinueScreen"));
		Assert.True(Shown("RecapScreen"));
		Assert.Equal(coins + 1, GameStateManager.GD.CollectedCoins);
		Assert.Equal(coins + 1, JsonUtility.FromJson<GameData>(File.ReadAllText(Path.Combine(Folder, "GameData.json"))).CollectedCoins);
		Assert.Equal(((int)Math.Floor(z)).ToString("D6"), ScreenShotManager.score);

		// Two frames later the screenshot exists; its width and height, read as big-endian
		// integers at offsets 16 and 20, are 393 and 700.
		Run("frames 2");
		string path = ScreenShotManager.GetImagePath();
		byte[] png = File.ReadAllBytes(path);
		Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
		Assert.Equal(393, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)));
		Assert.Equal(700, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));

		Run("click Main ShareScreenShot");
		// Sharing the recap sends the image as a stream URI with a fixed text and subject.
		Assert.Contains("intent started: action ACTION_SEND, type image/png, extras [EXTRA_TEXT=Look at my score!; EXTRA_SUBJECT=Subject; EXTRA_STREAM=android.net.Uri(file://" + path + ")]", Output.ToString());
	}

	[Fact]
	public void ReplaySetsTheRunBackAndTheNextRecapAddsOnlyItsCoins()
	{
		ToGame();
		Run("trigger \"Coin(Clone)\" Protagonist", "frames 1");
		CrashAndRecap("Car2");
		// The saved count includes the coin picked before the first crash; the coin picked after
		// the recap must not be counted later.
		int saved = GameStateManager.GD.CollectedCoins;
		Run("frames 2", "trigger \"Coin(Clone)\" Protagonist", "frames 1");
		Assert.True(Directory.Exists(Path.Combine(Folder, "Screenshots")));

		// Replay puts the car back at the origin with rotation and height frozen and control on,
		// hides both screens and deletes the screenshot folder; the nearest coin is then at z 40.
		Run("click Main Replay");
		Assert.Equal(Vector3.zero, Find("Protagonist").transform.localPosition);
		Assert.Equal(RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY, Constraints("Protagonist"));
		Assert.True(Speed.IsControlEnabled);
		Assert.False(Shown("ContinueScreen"));
		Assert.False(Shown("RecapScreen"));
		Assert.False(Directory.Exists(Path.Combine(Folder, "Screenshots")));
		Assert.Equal(40, Coins[0].transform.position.z);
		Run("frames 30");
		// After 30 frames the car has moved more than 5 forward, so driving has resumed.
		Assert.True(Find("Protagonist").transform.localPosition.z > 5);

		Run("trigger \"Coin(Clone)\" Protagonist", "frames 1");
		CrashAndRecap("Car3");
		// The recap adds only the coin picked since the replay.
		Assert.Equal(saved + 1, GameStateManager.GD.CollectedCoins);
	}

	[Fact]
	public void AReplayAfterALaneChangeStartsInTheFirstLaneAndKeepsTheCarWithinTheEdgeLanes()
	{
		ToGame();
		float x0 = X("Lanes");
		Run("key LeftArrow");
		CrashAndRecap("Car1");
		// After a left move, a crash and a replay, the lanes are back at x0, and three right moves
		// stop the car at two lane widths, the edge.
		Run("click Main Replay", "frames 1");
		Assert.Equal(x0, X("Lanes"));
		Run("key RightArrow", "key RightArrow", "key RightArrow");
		Assert.Equal(2 * LaneWidth, X("Protagonist"));
	}
}
