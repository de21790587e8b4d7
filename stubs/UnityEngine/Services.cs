// Stand-ins for what the Unity engine hands on to outside services: the Android device
// (AndroidJavaClass / AndroidJavaObject log each call and answer defaults), the game services
// behind Social (an achievement report is logged and succeeds), JsonUtility (public fields, through
// System.Text.Json) and WWWForm (keeps its binary fields).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	/// <summary>
	/// An object on the Android device. Every call is logged with its class, method and arguments.
	/// A call answering an AndroidJavaObject is a builder call and answers the object itself; a static
	/// one answers a new object of the class; a static field answers its own name; other calls answer
	/// the type's default. startActivity logs the intent with its action, type and extras.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly string ClassName;
		readonly object[] Arguments;
		string Action, Type;
		readonly List<string> Extras = new List<string>();

		public AndroidJavaObject(string className, params object[] args)
		{
			ClassName = className;
			Arguments = args;
			Debug.Log("Android: new " + this);
		}

		public override string ToString() => ClassName + "(" + string.Join(", ", Arguments) + ")";

		void Log(string method, object[] args)
		{
			Debug.Log("Android: " + ClassName + "." + method + "(" + string.Join(", ", args) + ")");
			if (method == "setAction") Action = (string)args[0];
			if (method == "setType") Type = (string)args[0];
			if (method == "putExtra") Extras.Add(args[0] + "=" + args[1]);
			if (method == "startActivity" && args[0] is AndroidJavaObject intent)
				Debug.Log("Android: intent started: action " + intent.Action + ", type " + intent.Type + ", extras [" + string.Join("; ", intent.Extras) + "]");
		}

		static T Default<T>(Func<T> javaObject) => typeof(T) == typeof(AndroidJavaObject) ? javaObject() : typeof(T) == typeof(string) ? (T)(object)string.Empty : default;

		public void Call(string methodName, params object[] args) => Log(methodName, args);

		public T Call<T>(string methodName, params object[] args)
		{
			Log(methodName, args);
			return Default(() => (T)(object)this);
		}

		public void CallStatic(string methodName, params object[] args) => Log(methodName, args);

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Log(methodName, args);
			return Default(() => (T)(object)new AndroidJavaObject(ClassName, args));
		}

		public T GetStatic<T>(string fieldName) =>
			typeof(T) == typeof(string) ? (T)(object)fieldName : Default(() => (T)(object)new AndroidJavaObject(ClassName + "." + fieldName));

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	/// <summary>The game services: each achievement report is logged and answers success.</summary>
	public static class Social
	{
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Game services: achievement " + achievementID + " progress " + progress);
			callback?.Invoke(true);
		}
	}

	public static class JsonUtility
	{
		/// <summary>Public fields only, as the engine serializes them; properties and NonSerialized fields are left out.</summary>
		static readonly JsonSerializerOptions Options = new JsonSerializerOptions
		{
			IncludeFields = true,
			Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver
			{
				Modifiers =
				{
					info =>
					{
						if (info.Kind != JsonTypeInfoKind.Object) return;
						foreach (var p in info.Properties.Where(p => !(p.AttributeProvider is FieldInfo f) || f.IsDefined(typeof(NonSerializedAttribute))).ToList())
							info.Properties.Remove(p);
					}
				}
			}
		};

		public static string ToJson(object obj, bool prettyPrint = false) =>
			JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions(Options) { WriteIndented = prettyPrint });

		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options);

		/// <summary>Sets the object's fields that the JSON names.</summary>
		public static void FromJsonOverwrite(string json, object target)
		{
			object source = JsonSerializer.Deserialize(json, target.GetType(), Options);
			using var document = JsonDocument.Parse(json);
			foreach (var property in document.RootElement.EnumerateObject())
				target.GetType().GetField(property.Name)?.SetValue(target, target.GetType().GetField(property.Name).GetValue(source));
		}
	}

	public class WWWForm
	{
		readonly List<byte> Data = new List<byte>();
		public byte[] data => Data.ToArray();
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) => Data.AddRange(contents);
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>The game services' local user, named so the namespace exists as in the engine.</summary>
	public interface ILocalUser
	{
		bool authenticated { get; }
	}
}
