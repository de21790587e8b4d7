/*
 * Tests the game's world effects by driving it through GameTest helpers: ToGame or ToMainMenu
 * starts a run, Run executes text commands such as "frames N", "trigger A B", "collide A B" and
 * "click", and Get or Find look up scene objects by name. Durations in seconds are turned into
 * frame counts by multiplying by 60. The tests cover road curvature, sky scrolling, the ceiling,
 * nightfall, decoration culling and facing, the flame trail, the shooting star, the trampoline,
 * voices, traffic and coin effects.
 */
using System.Collections.Generic;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
	/// <summary>
	/// Reads the curvature from Road1's shared material, so it shows whatever value the curving
	/// effect last wrote there.
	/// </summary>
	static float Curve => Get<MeshRenderer>("Road1").sharedMaterial.GetFloat("_CurvatureX");

	static Vector2 SkyOffset => Get<MeshRenderer>("SkyDay").material.mainTextureOffset;

	/// <summary>
	/// Queried again on each access, so every use sees the tree and bird clones alive at that
	/// moment.
	/// </summary>
	static List<GameObject> Decorations => Engine.Objects.Where(go => go.name == "Tree(Clone)" || go.name == "Bird(Clone)").ToList();

	[Fact]
	public void TheWorldCurvesToOneOfTheCurvesWhileTheSkyScrollsAndTheCeilingFollows()
	{
		ToGame();
		DynamicCurvedWorkEffect world = Get<DynamicCurvedWorkEffect>("CurvedWorld");
		CeilingHandler ceiling = Get<CeilingHandler>("GroundPusher");
		// Gives each ceiling model its own mesh instance so that the reference check further down
		// can tell which model the cover received.
		foreach (MeshFilter model in ceiling.CeilingModels)
			model.sharedMesh = new Mesh { name = model.name };
		Assert.Equal(world.Curves[0], Curve);
		Vector2 offset = SkyOffset;
		bool scrolled = false;
		// Runs 2400 single frames, 40 seconds at 60 per second, and records whether the sky offset
		// changed on any of them.
		for (int i = 0; i < 2400; i++)
		{
			Run("frames 1");
			scrolled |= !SkyOffset.Equals(offset);
		}

		GameObject cover = Find("Road1").transform.GetChild(0).GetChild(0).gameObject;
		// Starts the cover in the opposite state so the trigger has to set its visibility for the
		// next assert to pass.
		cover.SetActive(!ceiling.IsCeilingVisible);
		Run("trigger GroundPusher Road1");
		Assert.Equal(ceiling.IsCeilingVisible, cover.activeSelf);
		Assert.Same(ceiling.CeilingModels[ceiling.CeilingModelIndex].sharedMesh, cover.GetComponent<MeshFilter>().sharedMesh);
		Assert.Contains(Curve, world.Curves);
		Assert.True(scrolled && float.IsFinite(SkyOffset.x), "sky offset " + SkyOffset);

		// Equal y limits, as by default, keep the skies still.
		world.MinCurvingFactor.y = world.MaxCurvingFactor.y = 0;
		Run("frames 2400");
		// With both y limits at zero, every background's horizontal parallax speed must end at
		// zero.
		Assert.All(world.Backgrounds, sky => Assert.Equal(0, sky.GetComponent<ParallaxEffect>().Speed.x));
	}

	[Fact]
	public void ACrashStopsTheCurveAndTheSkies()
	{
		ToGame();
		Run("frames 1800");
		float curve = Curve;
		// The crash comes after 1800 frames, giving the curve time to move; the 600 frames after
		// it check that the curve stays frozen.
		Run("collide Protagonist Car2", "frames 600");
		Assert.Equal(curve, Curve);
		Assert.All(Get<DynamicCurvedWorkEffect>("CurvedWorld").Backgrounds, sky => Assert.Equal(Vector2.zero, sky.GetComponent<ParallaxEffect>().Speed));
	}

	[Fact]
	public void NightfallSwapsTheSkyAndDecorationsLieAheadCulledFarAndFacingTheCamera()
	{
		ToGame();
		Run("trigger Nightfall Protagonist", "frames 1");
		Assert.True(Find("SkyNight").activeSelf);
		Assert.False(Find("SkyDay").activeSelf);

		Assert.Equal(10, Decorations.Count);
		Assert.All(Decorations, d => Assert.True(d.transform.position.z > Find("Protagonist").transform.position.z));
		GameObject bird = Decorations.First(d => d.name == "Bird(Clone)");
		float z = bird.transform.position.z;
		Run("frames 60");
		// A bird moves 5 units forward over 60 frames, compared to 2 decimal places.
		Assert.Equal(z + 5, bird.transform.position.z, 2);

		float camera = Find("MainCamera").transform.position.z;
		float reach = Decorations[0].GetComponent<CullingHandler>().DistanceFromCamera;
		// Uses the first decoration's culling distance for all of them: at least one beyond it
		// must be hidden and at least one inside it shown.
		Assert.Contains(Decorations, d => d.transform.position.z - camera > reach && !d.GetComponent<MeshRenderer>().enabled);
		Assert.Contains(Decorations, d => d.transform.position.z - camera < reach && d.GetComponent<MeshRenderer>().enabled);

		Transform view = Find("MainCamera").transform;
		view.rotation = Quaternion.Euler(10, 30, 0);
		Run("frames 1");
		// Each decoration must take the camera's new rotation within one frame, with forward
		// vectors differing by less than 1e-3.
		Assert.All(Decorations, d => Assert.True((view.rotation * Vector3.forward - d.transform.rotation * Vector3.forward).magnitude < 1e-3f));
	}

	[Fact]
	public void TheFlameFollowsTheTrailAndTheShootingStarStartsAfterItsDelay()
	{
		ToGame();
		TrailRenderer trail = Get<TrailRenderer>("Nozzle");
		Assert.Equal("No Flame", trail.sharedMaterial.name);
		// Runs the trail's lifetime in frames; for example, a time of 0.5 runs 30 frames before
		// the flame material is expected.
		Run("frames " + trail.time * 60);
		Assert.Equal("Flame", trail.sharedMaterial.name);

		ShootingStarEffectHandler star = Get<ShootingStarEffectHandler>("ShootingStar");
		// The star's z angle must be a whole multiple of RotationFactor, checked to 3 decimals.
		float turns = star.transform.eulerAngles.z / star.RotationFactor;
		Assert.Equal(System.MathF.Round(turns), turns, 3);
		// Counts from frames already run, plus 3, until the Animator's Start flag is set, stopping
		// at 600; the delay range is then checked in frames with 2 frames of slack.
		int frames = 3 + (int)(trail.time * 60);
		for (; !Get<Animator>("ShootingStar").GetBool("Start") && frames < 600; frames++)
			Run("frames 1");
		Assert.InRange(frames, star.MinDesiredDelayDuration * 60, star.MaxDesiredDelayDuration * 60 + 2);

		Run("collide Protagonist Car2");
		Assert.Equal("No Flame", trail.sharedMaterial.name);

		// A crash before the flame is due keeps it hidden.
		Run("click Main Replay", "collide Protagonist Car3", "frames " + trail.time * 120);
		Assert.Equal("No Flame", trail.sharedMaterial.name);
	}

	[Fact]
	public void TheTrampolineLaunchesAndVoicesPlayByChance()
	{
		ToGame();
		AudioSource bounce = Get<AudioSource>("Trampoline");
		// A clip of length 1 lets isPlaying reveal whether the bounce sound started.
		bounce.clip = new AudioClip { length = 1 };
		Rigidbody car = Get<Rigidbody>("Car1");
		Rigidbody protagonist = Get<Rigidbody>("Protagonist");
		Run("trigger Trampoline Car1");
		Assert.True(car.velocity.y > 0);
		Assert.False(bounce.isPlaying);
		Run("trigger Trampoline Protagonist");
		Assert.True(protagonist.velocity.y > 0);
		Assert.True(bounce.isPlaying);

		VoiceHandler voices = Get<VoiceHandler>("VoiceZone");
		foreach (AudioClip clip in voices.Voices)
			clip.length = 1;
		// Chance 0 and 100 are the extremes, so the outcome is certain either way.
		voices.Chance = 0;
		Run("trigger VoiceZone Car1");
		Assert.False(Get<AudioSource>("VoiceZone").isPlaying);
		voices.Chance = 100;
		Run("trigger VoiceZone Car1");
		Assert.True(Get<AudioSource>("VoiceZone").isPlaying);
	}

	[Fact]
	public void BuildingsRoadAndSpinnerAreSetAtStartAndTrafficDrivesUntilACrash()
	{
		ToGame();
		Assert.All(new[] { "Building1", "Building2" }, b => Assert.Equal("Night Windows", Get<MeshRenderer>(b).sharedMaterial.name));
		Assert.Contains("GameObject: Road, Children Count: 9", Output.ToString());
		Assert.NotEqual(Vector3.zero, Get<Rigidbody>("Spinner").angularVelocity);

		Rigidbody car = Get<Rigidbody>("Car1");
		car.velocity = Vector3.zero;
		Run("frames 2");
		// Traffic brings a stopped car back to speed 10 within two frames, but a stopped car stays
		// at 0 after a crash.
		Assert.Equal(10, car.velocity.z);
		Run("collide Car1 Protagonist");
		car.velocity = Vector3.zero;
		Run("frames 2");
		Assert.Equal(0, car.velocity.z);
	}

	[Fact]
	public void CoinPickupsPlayTheSecondEffectWhenTheFirstIsMissing()
	{
		ToMainMenu();
		Run("click SceneHandler LoadDefualtScene");
		// Removing the first effect makes the pickup fall back to the second one.
		Object.Destroy(Find("Coin Collection 1"));
		Animator effect = Get<Animator>("Coin Collection 2");
		Run("frames 3", "trigger \"Coin(Clone)\" Protagonist", "frames 1");
		Assert.True(effect.GetBool("Start"));
		// While the effect reports its collection state, a pickup does not set Start; once it
		// reports idle, Start is expected to be set within 3 frames without another pickup.
		effect.StateName = "CoinCollection";
		Run("frames 3", "trigger \"Coin(Clone)\" Protagonist", "frames 1");
		Assert.False(effect.GetBool("Start"));
		effect.StateName = "CoinCollection_Idle";
		Run("frames 3");
		Assert.True(effect.GetBool("Start"));
		Assert.DoesNotContain("Exception", Output.ToString());
	}
}
