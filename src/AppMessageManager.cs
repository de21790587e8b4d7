/*
 * Builds an Android ACTION_SEND intent through the Java bridge and starts it from the current
 * Unity activity, so the system share sheet offers text, an image or both. On other platforms Send
 * does nothing.
 */
using UnityEngine;

public class AppMessageManager
{
	public static void Send (string Subject, string Text, string ImagePath = "", string ImageType = "")
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
			if (null != intentClass) {
				AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
				if (null != intentObject) {
					intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
				
					// Text and subject are attached when at least one of them is non-empty, and
					// the type is set to text/plain for now.
					if ((Subject != string.Empty) || (Text != string.Empty)) {
						intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
						intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), Text);
						intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), Subject);
					}
				
					if (ImagePath != string.Empty) {
						intentObject.Call<AndroidJavaObject> ("setType", "image/" + (ImageType != string.Empty ? ImageType : "*"));

						AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");
						if (null != uriClass) {
							AndroidJavaObject uriObject = uriClass.CallStatic <AndroidJavaObject> ("parse", "file://" + ImagePath);
							if (null != uriObject) {
								intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_STREAM"), uriObject);
							}
						}
					}
				
					AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
					if (null != unityPlayer) {
						AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
						if (null != currentActivity) {
							currentActivity.Call ("startActivity", intentObject);
						}
					}
				}
			}
		}
	}
}
