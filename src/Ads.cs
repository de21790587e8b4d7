using UnityEngine;

class Ads
{
    public static void ShowAd(string link)
    {
        #if UNITY_ANDROID
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass Ads = new AndroidJavaClass("com.dravoto.z7am.Ads");
            Ads.CallStatic("Call", currentActivity, link);
        #endif
    }

    public static string GetCountryCode()
    {
        string CountryCode = string.Empty;

        #if UNITY_ANDROID
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass Ads = new AndroidJavaClass("com.dravoto.z7am.Ads");
            CountryCode = Ads.CallStatic<string>("country", currentActivity);
        #endif

        return CountryCode;
    }

    public static void FindCountryCode ()
    {
        #if UNITY_ANDROID
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass Ads = new AndroidJavaClass("com.dravoto.z7am.Ads");
            Ads.CallStatic("FindCountryCode", currentActivity);
        #endif
    }

}
