// Stand-in for the Android Java side that the game's Java bridge reaches: the Unity player activity, the package manager, the native ads controller, Toast, String and Locale.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace JavaSide
{
    /// <summary>
    /// Java class names and the C# classes that stand in for them.
    /// </summary>
    public static class JavaClasses
    {
        static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>()
        {
            { "com.unity3d.player.UnityPlayer", typeof(UnityPlayer) },
            { "com.example.syrilor.myapplication.MyAdsController", typeof(MyAdsController) },
            { "android.widget.Toast", typeof(Toast) },
            { "java.lang.String", typeof(JavaString) },
            { "java.util.Locale", typeof(Locale) },
            { "android.app.Activity", typeof(UnityActivity) },
            { "android.content.Context", typeof(ApplicationContext) },
            { "android.content.pm.PackageManager", typeof(PackageManager) },
            { "android.content.Intent", typeof(Intent) },
        };

        public static Type Find(string className)
        {
            Type type;
            return className != null && classes.TryGetValue(className, out type) ? type : null;
        }

        public static string NameOf(object value)
        {
            if (value == null)
            {
                return "null";
            }
            if (value is string)
            {
                return "java.lang.String";
            }
            foreach (KeyValuePair<string, Type> entry in classes)
            {
                if (entry.Value == value.GetType())
                {
                    return entry.Key;
                }
            }
            return value.GetType().Name;
        }
    }

    /// <summary>
    /// com.unity3d.player.UnityPlayer: the running activity, and messages back to Unity objects.
    /// </summary>
    public class UnityPlayer
    {
        public static UnityActivity currentActivity = new UnityActivity();

        /// <summary>
        /// Delivers the message to the named GameObject through SendMessage. An empty text calls
        /// the method without an argument.
        /// </summary>
        public static void UnitySendMessage(string objectName, string methodName, string text)
        {
            Debug.Log("UnitySendMessage: " + objectName + "." + methodName + "(" + text + ")");
            GameObject target = GameObject.Find(objectName);
            if (target == null)
            {
                Debug.LogWarning("UnitySendMessage: no object named " + objectName);
                return;
            }
            if (string.IsNullOrEmpty(text))
            {
                target.SendMessage(methodName);
            }
            else
            {
                target.SendMessage(methodName, text);
            }
        }
    }

    /// <summary>
    /// The activity. The UI thread is the calling thread: a runnable runs at once.
    /// </summary>
    public class UnityActivity
    {
        public ApplicationContext applicationContext = new ApplicationContext();
        public PackageManager packageManager = new PackageManager();

        public void runOnUiThread(AndroidJavaRunnable runnable)
        {
            if (runnable != null)
            {
                runnable();
            }
        }

        public ApplicationContext getApplicationContext()
        {
            return applicationContext;
        }

        public PackageManager getPackageManager()
        {
            return packageManager;
        }
    }

    public class ApplicationContext
    {
    }

    /// <summary>
    /// Knows the packages in installed: none unless a test adds some.
    /// </summary>
    public class PackageManager
    {
        public static HashSet<string> installed = new HashSet<string>();

        public Intent getLaunchIntentForPackage(string packageName)
        {
            bool found = packageName != null && installed.Contains(packageName);
            Debug.Log("PackageManager: " + packageName + (found ? " is installed" : " is not installed"));
            return found ? new Intent() : null;
        }
    }

    public class Intent
    {
    }

    /// <summary>
    /// com.example.syrilor.myapplication.MyAdsController: loads a rewarded video and an
    /// interstitial and reports each step to the "Singletons" object.
    /// </summary>
    public class MyAdsController
    {
        public const string receiver = "Singletons";

        public bool videoLoaded;
        public bool interstitialLoaded;

        public void initVideoReward(string unitId, object activity)
        {
            Debug.Log("MyAdsController: rewarded video unit " + unitId);
            LoadVideo();
        }

        public void initAds(string unitId, object activity)
        {
            Debug.Log("MyAdsController: interstitial unit " + unitId);
            LoadInterstitial();
        }

        public void showVideoReward(int type)
        {
            ShowVideo(type);
        }

        public void showVideoReward(object activity, int type)
        {
            ShowVideo(type);
        }

        public void showInterstitial()
        {
            if (!interstitialLoaded)
            {
                Debug.Log("MyAdsController: no interstitial loaded");
                return;
            }
            interstitialLoaded = false;
            Debug.Log("MyAdsController: interstitial shown");
            UnityPlayer.UnitySendMessage(receiver, "HandleIntersClosed", "");
            LoadInterstitial();
        }

        void ShowVideo(int type)
        {
            if (!videoLoaded)
            {
                Debug.Log("MyAdsController: no rewarded video loaded");
                return;
            }
            videoLoaded = false;
            Debug.Log("MyAdsController: rewarded video shown, type " + type);
            UnityPlayer.UnitySendMessage(receiver, "OnVideoRewarded", "");
            UnityPlayer.UnitySendMessage(receiver, "OnVideoClosed", "");
            LoadVideo();
        }

        void LoadVideo()
        {
            videoLoaded = true;
            UnityPlayer.UnitySendMessage(receiver, "OnVideoLoaded", "");
        }

        void LoadInterstitial()
        {
            interstitialLoaded = true;
            UnityPlayer.UnitySendMessage(receiver, "HandleInterstitialLoaded", "");
        }
    }

    /// <summary>
    /// android.widget.Toast: showing prints the text.
    /// </summary>
    public class Toast
    {
        public static int LENGTH_SHORT = 0;

        public string text;

        public static Toast makeText(object context, object text, int duration)
        {
            Toast toast = new Toast();
            toast.text = text == null ? "" : text.ToString();
            Debug.Log("Toast.makeText: " + toast.text);
            return toast;
        }

        public void show()
        {
            Debug.Log("Toast: " + text);
        }
    }

    /// <summary>
    /// java.lang.String: the bridge hands on the string it holds.
    /// </summary>
    public class JavaString
    {
        public string value;

        public JavaString(string value)
        {
            this.value = value;
        }
    }

    /// <summary>
    /// java.util.Locale: the default is this machine's culture, written the Java way ("en_US").
    /// </summary>
    public class Locale
    {
        public string name;

        public Locale(string name)
        {
            this.name = name;
        }

        public static Locale getDefault()
        {
            string culture = CultureInfo.CurrentCulture.Name;
            if (string.IsNullOrEmpty(culture))
            {
                culture = "en-US";
            }
            return new Locale(culture.Replace('-', '_'));
        }

        public string toString()
        {
            return name;
        }
    }
}
