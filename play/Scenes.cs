/*
 * Builds each scene from code when the engine loads it. Register keeps the configuration in a
 * static field, makes the shared coin, tree and bird prefabs, and maps each scene name to a
 * builder method, so it must run before any scene loads. Each builder creates objects with Obj and
 * wires components in Add's callback, which runs right after AddComponent. Objects that are wired
 * to each other are created before the component that holds them. Game also instantiates the
 * player and traffic from the configuration's racing models, then reports the player touching the
 * first road tile.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
	/// <summary>
	/// The game's scenes built from code: the objects whose scripts run there, with blank art, wired
	/// as the scenes wire them.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// Read by every builder and by Label's localizers. It is null until Register runs.
		/// </summary>
		static MainConfiguration Config;
		/// <summary>
		/// Made once in Register and reused on each load of Game.
		/// </summary>
		static GameObject CoinPrefab, TreePrefab, BirdPrefab;

		public static void Register(MainConfiguration config)
		{
			Config = config;
			CoinPrefab = MakeCoinPrefab();
			TreePrefab = Engine.MakePrefab(Decoration("Tree"));
			// The Rigidbody is added before the bird becomes a prefab, so every bird the
			// decorations spawn has one; the tree has none.
			BirdPrefab = Decoration("Bird");
			Add<Rigidbody>(BirdPrefab);
			Engine.MakePrefab(BirdPrefab);
			Engine.Scenes["Boot"] = Boot;
			Engine.Scenes["DeveloperSplash"] = Splash;
			// Both splash scenes are built the same way.
			Engine.Scenes["SponsorSplash"] = Splash;
			Engine.Scenes["LanguageSelection"] = LanguageSelection;
			Engine.Scenes["MainMenu"] = MainMenu;
			Engine.Scenes["Game"] = Game;
		}

		/// <summary>
		/// Parenting uses worldPositionStays false, so position is always local to the parent, or
		/// the world position when there is none. Activation is set last.
		/// </summary>
		static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged", bool active = true, Vector3 position = default)
		{
			GameObject go = new GameObject(name) { tag = tag };
			if (parent)
				go.transform.SetParent(parent.transform, false);
			go.transform.localPosition = position;
			go.SetActive(active);
			return go;
		}

		/// <summary>
		/// The optional callback sets the new component's fields before it is returned, which lets
		/// builders wire references inline.
		/// </summary>
		static T Add<T>(GameObject go, Action<T> set = null) where T : Component, new()
		{
			T component = go.AddComponent<T>();
			set?.Invoke(component);
			return component;
		}

		/// <summary>
		/// A TextLocalizer is added only when a text ID is given. Otherwise the Text stays empty
		/// for a handler to fill.
		/// </summary>
		static Text Label(string name, GameObject parent = null, string textID = null)
		{
			GameObject go = Obj(name, parent);
			Text text = Add<Text>(go);
			if (textID != null)
				Add<TextLocalizer>(go, c => { c.MainConfigurationData = Config; c.TextID = textID; });
			return text;
		}

		/// <summary>
		/// A button is an object with a child label named after it plus " Text".
		/// </summary>
		static GameObject Button(string name, GameObject parent = null) { GameObject go = Obj(name, parent); Label(name + " Text", go); return go; }

		static Material CurvedMaterial(string name) => new Material(Shader.Find("CurvedWorld/Diffuse")) { name = name };

		static MeshRenderer Mesh(GameObject go, Material material) => Add<MeshRenderer>(go, r => r.sharedMaterial = material);

		static AudioClip Clip(string name) => new AudioClip { name = name };

		static Animator Animated(GameObject go, string state) => Add<Animator>(go, a => a.StateName = state);

		/// <summary>A vehicle model as the garage and the traffic use it: a body that the crash can unfreeze.</summary>
		public static GameObject VehicleModel(string name)
		{
			// A 1000-mass body with rotation frozen and a 1.5 by 1 by 3 box. UnfreezeRotation
			// reacts to both the player and traffic tags. The ObstacleSpeedController at speed 10
			// moves traffic, and Game removes it from the player's copy.
			GameObject model = Obj(name);
			Mesh(model, CurvedMaterial(name + " Paint"));
			Mesh(Obj("Wheels", model), CurvedMaterial(name + " Wheels"));
			Add<Rigidbody>(model, r => { r.constraints = RigidbodyConstraints.FreezeRotation; r.mass = 1000; });
			Add<BoxCollider>(model, b => b.size = new Vector3(1.5f, 1, 3));
			Add<UnfreezeRotation>(model, u => u.Tags = new[] { "Player", "Obstacle" });
			Add<AudioSource>(model);
			Add<ObstacleSpeedController>(model, o => o.Speed = 10);
			return Engine.MakePrefab(model);
		}

		static GameObject MakeCoinPrefab()
		{
			// Tagged "Coin". Its Follower starts disabled so the coin stays put until a magnet
			// pulls it, and its effect reacts only to objects tagged "Player".
			GameObject coin = Obj("Coin", null, "Coin");
			Mesh(coin, CurvedMaterial("Coin Gold"));
			Add<BoxCollider>(coin, b => b.isTrigger = true);
			Add<Collectable>(coin, c => c.CollectableType = Collectable.Type.Coin);
			Add<Follower>(coin, f => f.enabled = false);
			Add<EffectHandler>(coin, e => { e.ObjectToCollideWithTag = "Player"; e.IdleAnimationName = "CoinCollection_Idle"; e.Audio = new[] { Clip("Coin Ring") }; });
			return Engine.MakePrefab(coin);
		}

		/// <summary>
		/// Not turned into a prefab here, so the caller can add components first.
		/// </summary>
		static GameObject Decoration(string name)
		{
			GameObject go = Obj(name);
			Mesh(go, CurvedMaterial(name + " Leaves"));
			Add<CullingHandler>(go);
			Add<CameraFacingBillboard>(go);
			return go;
		}

		/// <summary>
		/// Boot holds the loaders on one object. Its SceneHandler does not load by itself, and the
		/// SplashHandler is given that handler to drive.
		/// </summary>
		static void Boot()
		{
			GameObject data = Obj("GameData");
			Add<LoadGameData>(data, c => c.MainConfigurationData = Config);
			Add<LocalizationManagerInitializer>(data, c => c.MainConfigurationData = Config);
			Add<CountryCodeModifier>(data, c => c.IsTemporary = true);
			GameObject splash = Obj("Splash");
			SceneHandler handler = Add<SceneHandler>(splash, c => c.IsAutoLoadingEnabled = false);
			Add<SplashHandler>(splash, c => { c.MainConfigurationData = Config; c.SH = handler; });
		}

		/// <summary>
		/// A one-second loading screen. The language checker picks the LanguageSelection or
		/// MainMenu scene by name and hands the choice to the same SceneHandler.
		/// </summary>
		static void Splash()
		{
			GameObject go = Obj("SceneHandler");
			SceneHandler handler = Add<SceneHandler>(go, c =>
			{
				c.DesiredDelayDuration = 1;
				c.ProgressBar = Obj("ProgressBar").transform;
				c.PercentageText = Label("Percentage");
				c.LoadingText = Obj("Loading");
			});
			Add<FirstTimeSettingLanguageChecker>(go, c =>
			{
				c.MainConfigurationData = Config;
				c.SceneHandlerComponent = handler;
				c.LanguageSelectionSceneName = "LanguageSelection";
				c.MainMenuSceneName = "MainMenu";
			});
		}

		/// <summary>
		/// The label is created first so the handler can be given it.
		/// </summary>
		static void LanguageSelection()
		{
			Text text = Label("LanguageText");
			Add<LanguageSelectionHandler>(Obj("LanguageSelection"), c => { c.MainConfigurationData = Config; c.LanguageText = text; });
			Label("Title", null, "ID_Choose_Language");
			Add<SceneHandler>(Obj("SceneHandler"), c => { c.IsAutoLoadingEnabled = false; c.SceneName = "MainMenu"; });
		}

		static void MainMenu()
		{
			VehiclesConfiguration vehicles = Config.VehiclesConfigurationData;
			GameObject cars = Obj("Cars");
			GameObject stars = Obj("Stars");
			Text carName = Label("CarName");
			// The three buttons and the star holder are created inside the callback so they exist
			// before the manager is returned.
			Add<ItemSelectionManager>(cars, c =>
			{
				c.CarsGameObject = cars;
				c.MainConfigurationData = Config;
				c.PlayButton = Button("PlayButton");
				c.BuyButton = Button("BuyButton");
				c.LockedButton = Button("LockedButton");
				c.ItemNameTextUI = new[] { carName.gameObject };
				// Range(1, 3) gives the children Star1, Star2 and Star3 under Stars.
				c.RSH = Add<RankingStarsHandler>(stars, r => r.Stars = Enumerable.Range(1, 3).Select(i => Obj("Star" + i, stars)).ToArray());
			});
			Add<SwipeManager>(cars);
			Add<AudioSource>(cars);
			Label("PlayLabel", null, "ID_Play");
			GameObject confetti = Obj("Confetti");
			Add<ConfettiHandler>(confetti, c =>
			{
				c.MainConfigurationData = Config;
				c.Cars = cars;
				c.VehicleName = vehicles.Name;
				// One inactive confetti child per vehicle, in the same order as VehicleName.
				c.Confetti = vehicles.Name.Select(n => Obj("Confetti " + n, confetti, active: false)).ToArray();
			});

			Text cityText = Label("CityText");
			Add<CitySelectionHandler>(Obj("CitySelection"), c => { c.MainConfigurationData = Config; c.CityText = cityText; });
			// One animated map point per configured city, named "Map " plus the city.
			foreach (string city in Config.CitiesConfigurationData.Name)
			{
				GameObject point = Obj("Map " + city);
				Add<MapPoint>(point, m => m.CityName = city);
				Animated(point, "Idle");
			}

			Text languageText = Label("LanguageText");
			Add<LanguageButtonHandler>(Obj("LanguageButton"), c => { c.MainConfigurationData = Config; c.LanguageText = languageText; });
			// The share texts are given by ID and localized when shared.
			Add<ShareGameHandler>(Obj("ShareButton"), c =>
			{
				c.MainConfigurationData = Config;
				c.SubjectTextID = "ID_Share_Subject";
				c.MessageTextID = "ID_Share_Message";
				c.StoreURL = "https://play.google.com/store/apps/details?id=com.example.racing";
			});
			// The login objects are built the same way here and in Game.
			Facebook();
			Add<ExitGameHandler>(Obj("ExitButton"));
			GameObject scrollbar = Obj("CreditsScrollbar");
			Add<Scrollbar>(scrollbar);
			// AutoScroll gets the scrollbar object, which exists only for this link.
			Add<AutoScroll>(Obj("Credits"), c => c.ScrollBarGameObject = scrollbar);
			GameObject shadow = Obj("CarNameShadow");
			Add<Text>(shadow);
			// The shadow copies the car name label created above.
			Add<CopyTextBehaviour>(shadow, c => c.Source = carName);
			Add<FPSManager>(Obj("FPS"));
			Add<SceneHandler>(Obj("SceneHandler"), c => { c.IsAutoLoadingEnabled = false; c.SceneName = "Game"; });
		}

		/// <summary>
		/// Only the login button starts active; the logout button, loading indicator and popups
		/// start hidden.
		/// </summary>
		static void Facebook()
		{
			Add<FBscript>(Obj("Facebook"), c =>
			{
				c.FacebookLoginButton = Obj("FacebookLoginButton");
				c.FacebookLogoutButton = Obj("FacebookLogoutButton", active: false);
				c.NoInternetErrorPopup = Obj("NoInternetPopup", active: false);
				c.popUpRewardFirstTimeLogin = Obj("RewardPopup", active: false);
				c.fbLoading = Obj("FacebookLoading", active: false);
				c.loginReminderPopup = Obj("LoginReminderPopup", active: false);
				c.mainConfig = Config;
				c.rewardFirstTimeLogin = 50;
				c.loginReminderCount = 3;
			});
		}

		static void Game()
		{
			VehiclesConfiguration vehicles = Config.VehiclesConfigurationData;
			// An out-of-range saved index falls back to 0 before RacingModel is indexed; for
			// example, index 7 with four vehicles selects car 0.
			GameStateManager.GD.ValidateCurrentSelectedCarIndex(vehicles.Count);
			GameObject curvedWorld = Obj("CurvedWorld");
			// Both screens start hidden, and Main shows them after a crash.
			GameObject continueScreen = Obj("ContinueScreen", active: false);
			Add<ContinueProgressBarHandler>(Obj("ContinueProgressBar", continueScreen));
			GameObject recapScreen = Obj("RecapScreen", active: false);
			Label("RecapTitle", recapScreen, "ID_Recap");
			GameObject main = Obj("Main");
			Add<AudioLowPassFilter>(main);

			// The lane controller moves a holder sideways; the car inside it drives along z. The race
			// starts away from the origin, where collected items are parked out of reach.
			GameObject lanes = Obj("Lanes", position: new Vector3(0, 0.5f, 20));
			// The player is a copy of the selected model. Its tag becomes "Player" so pickups and
			// effects react to it. Main leaves its UnfreezeRotation as built.
			GameObject car = UnityEngine.Object.Instantiate(vehicles.RacingModel[GameStateManager.GD.CurrentSelectedCarIndex]);
			car.name = "Protagonist";
			car.tag = "Player";
			// Parented without keeping world position, so its local origin sits at the lanes
			// holder, at world (0, 0.5, 20).
			car.transform.SetParent(lanes.transform, false);
			// The copy keeps the model's traffic driver otherwise. Destroy takes effect at the end
			// of the frame.
			UnityEngine.Object.Destroy(car.GetComponent<ObstacleSpeedController>());
			// Vertical position is frozen as well, so only the lane holder and the forward drive
			// move the player.
			car.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
			Add<SwipeManager>(lanes);
			Add<LaneController>(lanes, c => c.Protagonist = car);
			Animated(car, "Idle");
			Add<SwipeManager>(car);
			Add<GroundChecker>(car);
			Add<SpeedController>(car, c => c.MainConfigurationData = Config);
			// Placed 1.5 behind the body's center, which is the rear face of its 3-long box.
			GameObject nozzle = Obj("Nozzle", car, position: new Vector3(0, 0, -1.5f));
			Add<TrailRenderer>(nozzle, t => t.time = 0.5f);
			Add<TrailEffectEnabler>(nozzle, t => { t.ShownFlame = new Material(Shader.Find("Particles/Additive")) { name = "Flame" }; t.InvisibleFlame = new Material(Shader.Find("Particles/Additive")) { name = "No Flame" }; });
			// The score and boost objects are created inside the callback and animated as they are
			// assigned.
			Add<SpeedEffectHandler>(car, c =>
			{
				c.MainNozzle = nozzle;
				c.SubNozzles = new[] { Obj("SubNozzle", car, active: false) };
				c.Score = Obj("Score");
				Animated(c.Score, "Idle");
				c.BoostEffect = Obj("BoostEffect");
				Animated(c.BoostEffect, "Idle");
				c.BoostAudioGameObject = Obj("BoostAudio");
				Add<AudioSource>(c.BoostAudioGameObject);
				c.BreakAudioGameObject = Obj("BreakAudio");
				Add<AudioSource>(c.BreakAudioGameObject);
				c.BoostAudio = new[] { Clip("Boost") };
				c.BreakAudio = new[] { Clip("Break") };
				c.MainTrailBoostTime = 1;
				c.MainTrailBoostStartWidth = 2;
				c.MainTrailBreakTime = 0.2f;
				c.MainTrailBreakStartWidth = 0.5f;
			});
			// The side-hit coin starts hidden.
			Add<DeathDetection>(car, c => c.SideHitRewardedCoin = Obj("SideHitCoin", active: false));
			GameObject collisionEffect = Obj("CollisionEffect");
			Animated(collisionEffect, "Collision_Idle");
			Add<AudioSource>(collisionEffect);
			Add<CollisionEffectHandler>(car, c => { c.CollisionEffect = collisionEffect; c.CollisionAudio = new[] { Clip("Crash") }; });
			Add<WhitenessEffectHandler>(car);
			GameObject voices = Obj("VoiceZone", car);
			Add<BoxCollider>(voices, b => b.isTrigger = true);
			Add<AudioSource>(voices);
			Add<VoiceHandler>(voices, v => { v.VoiceGameObject = voices; v.Voices = new[] { Clip("Voice 1"), Clip("Voice 2") }; });
			// Parented to the car, so the camera stays 3 above and 6 behind it.
			GameObject camera = Obj("MainCamera", car, "MainCamera", position: new Vector3(0, 3, -6));
			Add<CameraAdjustor>(camera, c => { c.MainConfigurationData = Config; c.Protagonist = car; });
			Add<Camera>(camera);

			GameObject road = Obj("Road");
			Add<ChildrenCounter>(road);
			// Tiles Road1 to Road3 sit at z 0, 100 and 200, each with a 100-long box tagged
			// "Ground". Road1 spans z -50 to 50. Each holds a hidden cover.
			for (int i = 0; i < 3; i++)
			{
				GameObject tile = Obj("Road" + (i + 1), road, "Ground", position: new Vector3(0, 0, i * 100));
				Add<BoxCollider>(tile, b => b.size = new Vector3(10, 1, 100));
				Mesh(tile, CurvedMaterial("Asphalt"));
				GameObject cover = Obj("Cover", Obj("Segment", tile), active: false);
				Add<MeshFilter>(cover);
				Mesh(cover, CurvedMaterial("Tunnel"));
			}
			GameObject pusher = Obj("GroundPusher");
			Add<BoxCollider>(pusher, b => b.isTrigger = true);
			// Both ceiling models are MeshFilters on new root objects.
			Add<CeilingHandler>(pusher, c => c.CeilingModels = new[] { Add<MeshFilter>(Obj("Tunnel")), Add<MeshFilter>(Obj("Bridge")) });

			for (int i = 0; i < 3; i++)
			{
				// Traffic cars stand at x -2, 0 and 2 and z 50, 80 and 110. This needs at least
				// three racing models. The third car gets SideHitProhibited.
				GameObject traffic = UnityEngine.Object.Instantiate(vehicles.RacingModel[i], new Vector3(2 * (i - 1), 0.5f, 50 + 30 * i), Quaternion.identity);
				traffic.name = "Car" + (i + 1);
				traffic.tag = "Obstacle";
				if (i == 2)
					Add<SideHitProhibited>(traffic);
			}

			GameObject coins = Obj("Coins");
			// Five coin slots at z 40, 50, 60, 70 and 80.
			for (int i = 0; i < 5; i++)
				Obj("CoinSlot" + (i + 1), coins, position: new Vector3(0, 0.5f, 40 + 10 * i));
			Add<CollectableGroupHandler>(coins, c => c.Collectable = CoinPrefab);
			// Invincibility at z 60 and Magnet at z 70, both at x 2. Their followers start off,
			// like the coin's.
			foreach (var (name, type, z) in new[] { ("Invincibility", Collectable.Type.Invincible, 60f), ("Magnet", Collectable.Type.Magnet, 70f) })
			{
				GameObject pickup = Obj(name, position: new Vector3(2, 0.5f, z));
				Add<BoxCollider>(pickup, b => b.isTrigger = true);
				Add<Collectable>(pickup, c => c.CollectableType = type);
				Add<Follower>(pickup, f => f.enabled = false);
			}
			foreach (string name in new[] { "Coin Collection 1", "Coin Collection 2" })
			{
				GameObject effect = Obj(name);
				Animated(effect, "CoinCollection_Idle");
				Add<AudioSource>(effect);
			}

			GameObject trampoline = Obj("Trampoline", position: new Vector3(-2, 0, 100));
			Add<BoxCollider>(trampoline, b => b.isTrigger = true);
			Add<AudioSource>(trampoline);
			// ValidTags and ShouldPlaySoundEffect pair up by index: a sound for the player, none
			// for traffic.
			Add<Trampoline>(trampoline, t => { t.ValidTags = new[] { "Player", "Obstacle" }; t.ShouldPlaySoundEffect = new[] { true, false }; t.Force = 300; });

			GameObject background = Obj("Background");
			// Only the Day sky starts active.
			GameObject[] skies = new[] { "Day", "Night" }.Select(n => Obj("Sky" + n, background, active: n == "Day")).ToArray();
			foreach (GameObject sky in skies)
			{
				Mesh(sky, CurvedMaterial(sky.name));
				Add<ParallaxEffect>(sky);
			}
			// BackgroundCount matches the two names and the two sky objects.
			Add<BackgroundManager>(background, b => { b.BackgroundCount = 2; b.BackgroundNameList = new[] { "Day", "Night" }; b.BackgroundGameObjectList = skies; });
			// A trigger at z 170 switches to the Night background.
			GameObject nightfall = Obj("Nightfall", position: new Vector3(0, 0, 170));
			Add<BoxCollider>(nightfall, b => b.isTrigger = true);
			Add<BackgroundEnabler>(nightfall, b => b.BackgroundName = "Night");
			Add<DynamicCurvedWorkEffect>(curvedWorld, c =>
			{
				c.Backgrounds = skies;
				c.GroundPusher = pusher;
				c.Curves = new[] { -0.001f, 0, 0.001f };
				// Apart y limits, as the curve's y drives the skies' scrolling.
				c.MinCurvingFactor = new Vector3(-0.001f, -0.001f, -0.001f);
				c.MaxCurvingFactor = new Vector3(0.001f, 0.001f, 0.001f);
			});

			Add<DecorationGenerator>(Obj("Decorations"), d =>
			{
				d.Prefabs = new[] { TreePrefab, BirdPrefab };
				d.Count = 10;
				d.Protagonist = car;
				d.Speed = 5;
				d.MinPosition = new Vector3(-12, 0, 0);
				d.MaxPosition = new Vector3(12, 5, 0);
			});
			GameObject star = Obj("ShootingStar");
			Animated(star, "ShootingStar_Idle");
			Add<ShootingStarEffectHandler>(star);
			GameObject buildings = Obj("Buildings");
			for (int i = 0; i < 2; i++)
				Mesh(Obj("Building" + (i + 1), buildings), CurvedMaterial("Concrete"));
			Add<ChangeMaterial>(buildings, c => c.M = CurvedMaterial("Night Windows"));
			GameObject spinner = Obj("Spinner", position: new Vector3(0, 10, 220));
			Add<Rigidbody>(spinner);
			Add<Test>(spinner);

			// Main is added last, after everything it references exists. The ten Digits textures
			// are named "Digit 0" to "Digit 9".
			Add<Main>(main, c =>
			{
				c.Protagonist = car;
				c.ContinueScreen = continueScreen;
				c.RecapScreen = recapScreen;
				c.CurvedWorld = curvedWorld;
				c.Logo = new Texture2D(64, 64) { name = "Logo" };
				c.Digits = Enumerable.Range(0, 10).Select(i => new Texture2D(8, 12) { name = "Digit " + i }).ToArray();
				c.ShareTextID = "ID_Share_Score";
			});
			Facebook();
			Add<SceneHandler>(Obj("SceneHandler"), c => { c.IsAutoLoadingEnabled = false; c.SceneName = "MainMenu"; });
			// Reported as a collision once the scene is built, so the player starts on Road1.
			Engine.Collide(car, Host.Find("Road1"));
		}
	}
}
