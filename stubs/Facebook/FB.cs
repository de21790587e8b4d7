// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity): the sign-in and sharing calls
// that src/FacebookManager.cs makes. A plain service with no network: every callback is called at
// once, on the caller's thread.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public interface IResult
	{
		/// <summary>The error message, or null when the call succeeded.</summary>
		string Error { get; }

		/// <summary>The answer as JSON text.</summary>
		string RawResult { get; }

		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public static class FB
	{
		static bool isInitialized;
		static bool isLoggedIn;
		// The bytes of each uploaded photo, kept in upload order; photo ids number them from 1.
		static readonly List<byte[]> uploads = new List<byte[]>();
		static int shareCount;

		public static bool IsInitialized
		{
			get { return isInitialized; }
		}

		public static bool IsLoggedIn
		{
			get { return isLoggedIn; }
		}

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			isInitialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn(permissions, callback);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn(permissions, callback);
		}

		public static void LogOut()
		{
			isLoggedIn = false;
		}

		/// <summary>
		/// Graph API. A POST to "me/photos..." with a form holding data uploads a photo and answers
		/// {"id": "n"}; a GET of ".../n?fields=source" answers {"source": "url"} for a photo uploaded
		/// earlier. Anything else, an unknown photo, or a call while signed out answers an error.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IResult> callback = null, WWWForm formData = null)
		{
			Result result;
			if (!isLoggedIn)
			{
				result = Result.Failure("An active access token must be used to query information about the current user.");
			}
			else if (method == HttpMethod.POST && query != null && query.StartsWith("me/photos", StringComparison.Ordinal))
			{
				byte[] data = formData == null ? null : formData.data;
				if (data == null || data.Length == 0)
				{
					result = Result.Failure("(#324) Requires upload file");
				}
				else
				{
					uploads.Add(data);
					result = Result.Success("{\"id\": " + JsonString(uploads.Count.ToString()) + "}");
				}
			}
			else if (method == HttpMethod.GET && query != null && IsSourceQuery(query))
			{
				string id = PhotoId(query);
				int number;
				if (int.TryParse(id, out number) && number >= 1 && number <= uploads.Count && id == number.ToString())
				{
					// JSON text as the Graph API writes it, with every slash escaped.
					string url = "https://graph.facebook.com/stand-in/photos/" + id + ".png";
					result = Result.Success("{\"source\": \"" + url.Replace("/", "\\/") + "\"}");
				}
				else
				{
					result = Result.Failure("Unsupported get request. Object with ID " + id + " does not exist.");
				}
			}
			else
			{
				result = Result.Failure("Unsupported " + method + " request: " + query);
			}

			if (callback != null)
			{
				callback(result);
			}
		}

		public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IResult> callback = null)
		{
			Debug.Log("FB.FeedShare link: " + link + " picture: " + picture);
			shareCount++;
			if (callback != null)
			{
				callback(Result.Success("{\"id\": " + JsonString(shareCount.ToString()) + "}"));
			}
		}

		static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			isLoggedIn = true;
			List<string> granted = new List<string>();
			if (permissions != null)
			{
				granted.AddRange(permissions);
			}
			if (callback != null)
			{
				callback(Result.Success("{\"granted_permissions\": " + JsonString(string.Join(",", granted)) + "}"));
			}
		}

		static bool IsSourceQuery(string query)
		{
			int q = query.IndexOf('?');
			if (q < 0)
			{
				return false;
			}
			foreach (string part in query.Substring(q + 1).Split('&'))
			{
				if (part == "fields=source")
				{
					return true;
				}
			}
			return false;
		}

		// The last path segment before the query string.
		static string PhotoId(string query)
		{
			string path = query.Substring(0, query.IndexOf('?'));
			return path.Substring(path.LastIndexOf('/') + 1);
		}

		static string JsonString(string value)
		{
			return JsonSerializer.Serialize(value);
		}

		sealed class Result : ILoginResult
		{
			public string Error { get; private set; }
			public string RawResult { get; private set; }
			public bool Cancelled { get; private set; }

			public static Result Success(string rawResult)
			{
				return new Result { RawResult = rawResult };
			}

			public static Result Failure(string error)
			{
				return new Result { Error = error, RawResult = "{\"error\": " + JsonString(error) + "}" };
			}

			public override string ToString()
			{
				return RawResult;
			}
		}
	}
}
