using UnityEngine;

/// <summary>
/// Native queries on Android, made through the Java bridge.
/// </summary>
public static class CustomNative
{
    /// <summary>
    /// The device locale as Java prints it, e.g. "en_US".
    /// </summary>
    public static string GetLocale()
    {
        AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale");
        AndroidJavaObject locale = localeClass.CallStatic<AndroidJavaObject>("getDefault");
        return locale.Call<string>("toString");
    }

    /// <summary>
    /// Whether the app with this package name is installed: the package manager has a launch
    /// intent only for installed apps.
    /// </summary>
    public static bool CheckURLScheme(string packageName)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject intent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);
        return intent != null;
    }
}
