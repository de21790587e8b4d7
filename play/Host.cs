/*
 * Sets up the game without its scenes' art and drives it from text commands. Start resets the
 * engine, builds the configuration from JSON files in the data folder beside the application,
 * hands it to Scenes.Register and loads the Boot scene. It must run before any command, since
 * Config and the scene builders come from it. Execute splits each line into words and runs it: a
 * parse error only prints "Bad command", and object commands look the object up by name. HasQuit
 * and the engine's quit request together end both the frame loop and the command loop.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Play
{
	/// <summary>
	/// Does the engine's part for the game: loads data/ into the configuration assets, registers the
	/// scene builders, loads "Boot", and runs the commands (frames, key, swipe, click, trigger,
	/// collide, leave, show, quit).
	/// </summary>
	public static class Host
	{
		public static MainConfiguration Config { get; private set; }
		/// <summary>
		/// Set only by the quit command and cleared by Start.
		/// </summary>
		static bool HasQuit;

		public static bool IsFinished => HasQuit || Engine.QuitRequested;

		/// <summary>Sets everything up anew and loads the first scene.</summary>
		public static void Start()
		{
			// Order matters: the configuration must exist before Register stores it for the
			// builders, and "Boot" is one of the names Register adds.
			Engine.Reset();
			HasQuit = false;
			Config = LoadConfiguration();
			Scenes.Register(Config);
			SceneManager.LoadScene("Boot");
		}

		static T Load<T>(string file) where T : ScriptableObject, new()
		{
			T asset = ScriptableObject.CreateInstance<T>();
			// FromJsonOverwrite fills an instance that already exists, which a ScriptableObject
			// needs because JsonUtility.FromJson cannot create one. A missing file throws out of
			// Start.
			JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", file)), asset);
			return asset;
		}

		/// <summary>The assets from data/, with blank fonts and vehicle models made here.</summary>
		static MainConfiguration LoadConfiguration()
		{
			MainConfiguration config = ScriptableObject.CreateInstance<MainConfiguration>();
			config.VehiclesConfigurationData = Load<VehiclesConfiguration>("vehicles.json");
			config.CitiesConfigurationData = Load<CitiesConfiguration>("cities.json");
			config.LanguageConfigurationData = Load<LanguageConfiguration>("languages.json");
			config.ApplicationConfigurationData = Load<ApplicationConfiguration>("application.json");
			config.ApplicationConfigurationData.MainConfigurationData = config;
			config.TextConfigurationData = new[] { Load<TextConfiguration>("texts.json") };
			LanguageConfiguration languages = config.LanguageConfigurationData;
			// One blank font per language, in Languages order; for example, "English" gives
			// "English Default" and "English Extra".
			languages.DefaultFont = languages.Languages.Select(l => new Font(l + " Default")).ToArray();
			languages.ExtraFont = languages.Languages.Select(l => new Font(l + " Extra")).ToArray();
			// One model per vehicle name, so RacingModel[i] matches Name[i]. VehicleModel reads no
			// configuration, so it can run before Scenes.Register.
			config.VehiclesConfigurationData.RacingModel = config.VehiclesConfigurationData.Name.Select(Scenes.VehicleModel).ToArray();
			return config;
		}

		/// <summary>The live object of that name, an active one first.</summary>
		public static GameObject Find(string name) =>
			Engine.Objects.Where(go => go.name == name).OrderBy(go => go.activeInHierarchy ? 0 : 1).FirstOrDefault();

		public static void Execute(string line)
		{
			string[] words = Split(line);
			// Blank lines and lines whose first word starts with # do nothing.
			if (words.Length == 0 || words[0].StartsWith("#"))
				return;
			// Parse failures (int.Parse, float.Parse, Enum.Parse) and a missing word are caught
			// here. Other exceptions pass through.
			try
			{
				Run(words);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("Bad command: " + line);
			}
		}

		static void Run(string[] words)
		{
			switch (words[0])
			{
				case "frames":
					// Runs at most n frames and stops as soon as the game is finished, so a count
					// of zero or less runs none.
					for (int i = int.Parse(words[1]); i > 0 && !IsFinished; i--)
						Engine.Frame();
					return;
				case "key":
					// The key name must match a KeyCode member exactly. One frame follows so the
					// press is seen.
					Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
					Engine.Frame();
					return;
				case "swipe":
					Swipe(float.Parse(words[1]), float.Parse(words[2]));
					return;
				case "quit":
					HasQuit = true;
					return;
			}
			// Every command past this point needs an object name as its second word.
			if (!new[] { "click", "show", "trigger", "collide", "leave" }.Contains(words[0]))
			{
				Console.WriteLine("Unknown command: " + words[0]);
				return;
			}
			GameObject target = Find(words[1]);
			if (!target)
			{
				Console.WriteLine("No object named " + words[1]);
				return;
			}
			switch (words[0])
			{
				// Click and show take a single object. Click's third word is a method name, and a
				// fourth word, if present, is its one argument.
				case "click": Click(target, words[2], words.Length > 3 ? words[3] : null); return;
				case "show": Show(target); return;
			}
			// The last three commands pass two objects, with the first named one passed first.
			GameObject other = Find(words[2]);
			if (!other)
				Console.WriteLine("No object named " + words[2]);
			else if (words[0] == "trigger")
				Engine.Trigger(target, other);
			else if (words[0] == "collide")
				Engine.Collide(target, other);
			else
				Engine.Leave(target, other);
		}

		/// <summary>Words split at spaces; double quotes keep a name with spaces together.</summary>
		static string[] Split(string line) =>
			line.Split('"').SelectMany((part, i) => i % 2 == 1 ? new[] { part } : part.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray();

		/// <summary>Presses mid-screen, moves over three frames and releases DX, DY pixels away.</summary>
		static void Swipe(float dx, float dy)
		{
			// Screen.width / 2 and Screen.height / 2 use integer division; a 1920 by 1080 screen
			// gives (960, 540).
			Vector3 start = new Vector3(Screen.width / 2, Screen.height / 2, 0);
			// i from 0 to 3 gives four pressed frames at 0, 1/3, 2/3 and all of the offset; with
			// dx 300, x goes 960, 1060, 1160, 1260. A fifth frame releases the press.
			for (int i = 0; i <= 3; i++)
			{
				Engine.SetMouse(true, start + new Vector3(dx, dy, 0) * i / 3);
				Engine.Frame();
			}
			Engine.SetMouse(false, start + new Vector3(dx, dy, 0));
			Engine.Frame();
		}

		/// <summary>Calls the public method on the object's components, as a button or an animation event does.</summary>
		static void Click(GameObject target, string method, string argument)
		{
			// The argument count selects among overloads, so only methods with zero or one
			// parameters can be called.
			int count = argument == null ? 0 : 1;
			foreach (Component c in target.GetComponents<Component>())
			{
				// GetMethods lists public methods only. The first component that has a match gets
				// the call, and no later component does.
				MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == count);
				if (m == null)
					continue;
				// The text is converted to the parameter's type; "3" becomes 3 for an int.
				object[] args = count == 0 ? new object[0] : new[] { Convert.ChangeType(argument, m.GetParameters()[0].ParameterType) };
				try
				{
					m.Invoke(c, args);
				}
				catch (TargetInvocationException e)
				{
					// Unwrapped so the log shows the method's own exception; the command loop goes
					// on.
					Debug.LogException(e.InnerException);
				}
				return;
			}
			Console.WriteLine("No method " + method + " on " + target.name);
		}

		static void Show(GameObject target)
		{
			Console.WriteLine(target.name + ": active " + target.activeInHierarchy + ", position " + target.transform.position);
			foreach (Component c in target.GetComponents<Component>().Where(c => !(c is Transform)))
			{
				Console.WriteLine("  " + c.GetType().Name);
				// Walks from the component's own type up to, but not including, Component.
				// DeclaredOnly prints each field once, at the type that declares it.
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!typeof(Delegate).IsAssignableFrom(f.FieldType) && f.DeclaringType != typeof(MonoBehaviour))
							Console.WriteLine("    " + f.Name + " = " + Format(f.GetValue(c)));
			}
		}

		static string Format(object value)
		{
			// Unity objects print by name, and a destroyed one prints as "null" through Unity's
			// overloaded truth test.
			if (value is UnityEngine.Object o)
				return o ? o.name : "null";
			// Strings are excluded even though they enumerate characters. Other collections print
			// recursively, so an int[] { 1, 2 } prints "[1, 2]".
			if (value is IEnumerable list && !(value is string))
				return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
			return value == null ? "null" : value.ToString();
		}
	}
}
