// Stand-in for the Unity engine's player loop, scene loading, time, input, coroutines, Debug,
// Application and Screen. The host (play/) or a test drives it: Engine.Frame runs one frame,
// Engine.Trigger / Collide / Leave deliver contacts (there is no collision detection), and
// Engine.Scenes holds the builders that SceneManager asks for a scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Scene builders by name; each makes the scene's objects with their fields set.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> Prefabs = new List<GameObject>();
		internal static bool IsBuildingScene;
		internal static bool IsInFrame;
		internal static string PendingScene;
		internal static readonly List<AsyncOperation> Loads = new List<AsyncOperation>();
		static readonly List<CoroutineState> Coroutines = new List<CoroutineState>();
		static float FixedTimeLeft;
		public static bool QuitRequested { get; private set; }

		class CoroutineState
		{
			public MonoBehaviour Owner;
			public IEnumerator Routine;
			public float WaitLeft;
			public bool AtEndOfFrame;
			public int StartFrame;
		}

		/// <summary>Keeps the object and its children out of the scene, as a prefab asset.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			go.IsPrefab = true;
			GameObject.Live.Remove(go);
			Prefabs.Add(go);
			foreach (Transform child in go.transform)
				MakePrefab(child.gameObject);
			return go;
		}

		/// <summary>Every live object of the scene, active or not.</summary>
		public static IReadOnlyList<GameObject> Objects => GameObject.Live;

		public static void PressKey(KeyCode key) => Input.Pending.Add(key);

		public static void SetMouse(bool held, Vector3 position)
		{
			Input.MouseHeld = held;
			Input.mousePosition = position;
		}

		/// <summary>Runs one frame: Start, FixedUpdate with the bodies' motion, Update, coroutines, OnGUI.</summary>
		public static void Frame(float duration = 1f / 60)
		{
			IsInFrame = true;
			Input.BeginFrame();
			Time.deltaTime = duration * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			var running = Running();
			foreach (var b in running)
				if (!b.HasStarted && IsRunning(b))
				{
					b.HasStarted = true;
					Send(b, "Start");
				}
			running = running.Where(b => b.HasStarted).ToList();
			float frameDelta = Time.deltaTime;
			for (FixedTimeLeft += frameDelta; FixedTimeLeft >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0; FixedTimeLeft -= Time.fixedDeltaTime)
			{
				Time.deltaTime = Time.fixedDeltaTime;
				SendEach(running, "FixedUpdate");
				foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
					rb.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;
			SendEach(running, "Update");
			RunCoroutines(false);
			// OnGUI runs once per frame here with no GUI events, while Unity may call it several
			// times a frame.
			SendEach(running, "OnGUI");
			RunCoroutines(true);
			foreach (var load in Loads.ToList())
				load.Advance();
			Input.EndFrame();
			IsInFrame = false;
			if (PendingScene != null)
			{
				string name = PendingScene;
				PendingScene = null;
				LoadNow(name);
			}
		}

		static List<MonoBehaviour> Running() =>
			GameObject.Live.ToList().Where(go => go.activeInHierarchy).SelectMany(go => go.Components.OfType<MonoBehaviour>()).ToList();

		static bool IsRunning(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

		/// <summary>Sends the message to each behaviour that is still running when its turn comes.</summary>
		static void SendEach(List<MonoBehaviour> behaviours, string message)
		{
			foreach (var b in behaviours)
				if (IsRunning(b))
					Send(b, message);
		}

		public static void Trigger(GameObject target, GameObject other) => SendAll(target, "OnTriggerEnter", ColliderOf(other));

		public static void Collide(GameObject target, GameObject other) => SendAll(target, "OnCollisionEnter", new Collision(target, other));

		public static void Leave(GameObject target, GameObject other) => SendAll(target, "OnCollisionExit", new Collision(target, other));

		internal static Collider ColliderOf(GameObject go)
		{
			var colliders = go.GetComponents<Collider>();
			return colliders.FirstOrDefault(c => !c.isTrigger) ?? colliders.FirstOrDefault() ?? new Collider { gameObject = go };
		}

		static void SendAll(GameObject target, string message, object argument)
		{
			if (target.activeInHierarchy)
				foreach (var b in target.GetComponents<MonoBehaviour>())
					Send(b, message, argument);
		}

		static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Calls the behaviour's message method if it has one; an exception is logged, as the engine does.</summary>
		internal static void Send(MonoBehaviour b, string message, params object[] arguments)
		{
			if (!Messages.TryGetValue((b.GetType(), message), out var method))
				Messages[(b.GetType(), message)] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return;
			if (method.GetParameters().Length == 0)
				arguments = Array.Empty<object>();
			try
			{
				object result = method.Invoke(b, arguments);
				if (result is IEnumerator routine)
					StartCoroutine(b, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var state = new CoroutineState { Owner = owner, Routine = routine, StartFrame = Time.frameCount };
			Coroutines.Add(state);
			Advance(state);
			return new Coroutine();
		}

		static void RunCoroutines(bool atEndOfFrame)
		{
			foreach (var state in Coroutines.ToList())
			{
				if (!state.Owner || !state.Owner.gameObject.activeInHierarchy)
					Coroutines.Remove(state);
				else if (state.AtEndOfFrame == atEndOfFrame && (atEndOfFrame || state.StartFrame < Time.frameCount) && (state.WaitLeft -= atEndOfFrame ? 0 : Time.deltaTime) <= 0)
					Advance(state);
			}
		}

		static void Advance(CoroutineState state)
		{
			bool more;
			try
			{
				more = state.Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				Coroutines.Remove(state);
				return;
			}
			// Any yielded value other than these two resumes on the next frame in this stub; Unity
			// waits for a yielded Coroutine or AsyncOperation to finish.
			state.AtEndOfFrame = state.Routine.Current is WaitForEndOfFrame;
			state.WaitLeft = state.Routine.Current is WaitForSeconds w ? w.Seconds : 0;
		}

		internal static void LoadScene(string name)
		{
			if (IsInFrame)
				PendingScene = name;
			else
				LoadNow(name);
		}

		/// <summary>Destroys what DontDestroyOnLoad did not keep, then builds the scene and wakes it.</summary>
		static void LoadNow(string name)
		{
			if (!Scenes.TryGetValue(name, out var build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (var go in GameObject.Live.Where(go => go.transform.parent == null && !go.IsKept).ToList())
				go.DestroyTree();
			Prefabs.Clear();
			Loads.Clear();
			SceneManager.ActiveSceneName = name;
			Debug.Log("Scene loaded: " + name);
			IsBuildingScene = true;
			try
			{
				build();
			}
			finally
			{
				IsBuildingScene = false;
			}
			foreach (var go in GameObject.Live.Where(go => go.transform.parent == null).ToList())
				go.Wake();
		}

		internal static void Quit()
		{
			QuitRequested = true;
			foreach (var b in Running())
				Send(b, "OnApplicationQuit");
		}

		/// <summary>Destroys every object, kept ones too, and sets time, input and quitting back, for a new run.</summary>
		public static void Reset()
		{
			foreach (var go in GameObject.Live.Where(go => go.transform.parent == null).ToList())
				go.DestroyTree();
			Prefabs.Clear();
			Loads.Clear();
			Coroutines.Clear();
			PendingScene = null;
			QuitRequested = false;
			Time.time = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			FixedTimeLeft = 0;
			Input.Pending.Clear();
			Input.MouseHeld = false;
			Input.EndFrame();
		}
	}

	public class Coroutine { }

	public class YieldInstruction { }

	public class WaitForEndOfFrame : YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;
		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string SceneName;
		public float progress { get; private set; }
		public bool isDone { get; private set; }
		public bool allowSceneActivation = true;

		/// <summary>Loading takes a few frames; it holds at 0.9 until activation is allowed.</summary>
		internal void Advance()
		{
			// Progress rises a fixed 0.3 per frame in this stub, so a load completes on its third
			// Advance when activation is allowed; Unity reports real loading progress.
			progress = Mathf.Min(0.9f, progress + 0.3f);
			if (progress >= 0.9f && allowSceneActivation)
			{
				progress = 1;
				isDone = true;
				Engine.Loads.Remove(this);
				Engine.LoadScene(SceneName);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public enum KeyCode { None, LeftArrow, RightArrow, UpArrow, DownArrow }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> Pending = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
		internal static bool MouseHeld;
		static bool MouseWasHeld, MouseDown, MouseUp;
		public static Vector3 mousePosition { get; internal set; }

		internal static void BeginFrame()
		{
			Down.UnionWith(Pending);
			Pending.Clear();
			MouseDown = MouseHeld && !MouseWasHeld;
			MouseUp = !MouseHeld && MouseWasHeld;
			MouseWasHeld = MouseHeld;
		}

		internal static void EndFrame()
		{
			Down.Clear();
			MouseDown = MouseUp = false;
		}

		public static bool GetKeyDown(KeyCode key) => Down.Contains(key);
		/// <summary>
		/// Only button 0 is tracked here, so other buttons always read false; Unity also reports
		/// the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && MouseWasHeld;
		public static bool GetMouseButtonDown(int button) => button == 0 && MouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && MouseUp;
	}

	public static class Debug
	{
		/// <summary>
		/// Messages go to standard output, with a text prefix for warnings, errors and exceptions,
		/// rather than to the Unity console.
		/// </summary>
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
	}

	public enum RuntimePlatform { Android }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-persistent-data");

		/// <summary>Settable here, so a run or a test can keep its saved files where it wants; the folder exists, as on the device.</summary>
		public static string persistentDataPath
		{
			// Unity's path is read-only and set by the platform; here it can be set, and each read
			// creates the folder.
			get => Directory.CreateDirectory(PersistentDataPath).FullName;
			set => PersistentDataPath = value;
		}
		/// <summary>
		/// Always Android in this stub, whatever the machine; Unity returns the platform actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>Settable here, standing in for the device's connection.</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			// Quitting here only sets QuitRequested and sends OnApplicationQuit; frames keep
			// running while the host calls Engine.Frame, whereas Unity closes the player.
			Engine.Quit();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Settable with fixed defaults here; in Unity these are read-only and give the window's
		/// size in pixels.
		/// </summary>
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal static string ActiveSceneName = string.Empty;
		/// <summary>The name of the scene loaded last.</summary>
		public static string ActiveScene => ActiveSceneName;

		/// <summary>Loads at the end of the frame when called from a script, at once otherwise.</summary>
		public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var operation = new AsyncOperation { SceneName = sceneName };
			Engine.Loads.Add(operation);
			return operation;
		}
	}
}
