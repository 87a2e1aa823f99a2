/*
 * Bridges the game to an Android Java ads controller and to Android toasts through Unity's JNI
 * wrappers. Start runs InitGalriTraPlugin, which gets the current Unity activity and its
 * application context, creates the controller, and queues rewarded-video and interstitial setup on
 * the Android UI thread. The show methods reach that controller through the same activity, so
 * initialization must have run first. Load, close, failure and reward notices come in through
 * public methods that set isVideoLoaded or isFullLoaded and then raise the matching action if one
 * is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
public class GalriTraUtils : MonoBehaviour
{
    private AndroidJavaObject currentActivity;
    private AndroidJavaClass UnityPlayer;
    AndroidJavaObject context;
    private AndroidJavaObject adsController;
    /// <summary>
    /// The single kept instance, assigned in Awake.
    /// </summary>
    public static GalriTraUtils THIS;
    public System.Action acVideoLoaded;
    public System.Action acVideoLoadFailed;
    public System.Action acVideoClosed;
    public System.Action acIntersLoaded;
    public System.Action acIntersFailedToLoad;
    public System.Action acIntersClosed;
    public bool isVideoLoaded;
    public string toastString;
    public bool isFullLoaded;
    /// <summary>
    /// Raised by OnVideoRewarded, always with a null placement.
    /// </summary>
    public System.Action<IronSourcePlacement> acVideoRewarded;
    void Start()
    {
        InitGalriTraPlugin();
        Debug.LogError("IMO-GALRITRA-1");
    }

    public string toastMess = "";
    public void InitGalriTraPlugin()
    {
        UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        adsController = new AndroidJavaObject("com.example.syrilor.myapplication.MyAdsController");
        // Both setup calls are queued with runOnUiThread, so they run later on the Android UI
        // thread rather than inside this method.
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(CallAdsJavaRunable));//call java
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(CallInitInterstitial));//call java
    }

    void CallAdsJavaRunable()
    {
        adsController.Call("initVideoReward", "YOUR_REWARDED_AD_UNIT_ID", currentActivity);
    }
    public void CallShowVideoReward()
    {
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(ShowVideoJavarunable));//call java
    }
    void ShowVideoJavarunable()
    {
        // Passes only the type 1 and no activity, unlike the int overload.
        adsController.Call("showVideoReward",1);
    }

    void CallInitInterstitial()
    {
        adsController.Call("initAds", "YOUR_INTERSTITIAL_AD_UNIT_ID", currentActivity);
    }

    public void ShowAdsInterstitial()
    {
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(ShowInterstitialRunable));//call java
    }
    void ShowInterstitialRunable()
    {
        adsController.Call("showInterstitial");
    }
    /// <summary>
    /// Keeps the first instance alive across scene loads; any later copy destroys its whole
    /// GameObject, so THIS and the callbacks stay on one object.
    /// </summary>
    private void Awake()
    {
        if (THIS == null)
        {
            THIS = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (THIS != this)
            {
                Destroy(gameObject);
            }
        }
    }
    public void OnVideoClosed()
    {
        isVideoLoaded = false;
        if (acVideoClosed != null) { acVideoClosed(); }
    }
    public void OnVideoLoaded()
    {
        isVideoLoaded = true;
        if (acVideoLoaded != null) { acVideoLoaded(); }
    }
    public void OnFailedToLoad()
    {
        isVideoLoaded = false;
        if (acVideoLoadFailed != null) { acVideoLoadFailed(); }
    }
    public void OnVideoRewarded()
    {
        // No placement object is built, so subscribers receive null.
        if (acVideoRewarded != null) { acVideoRewarded(null); }
    }
    public void HandleInterstitialLoaded()
    {
        isFullLoaded = true;
        if (acIntersLoaded != null)
        {
            acIntersLoaded();
        }
    }

    public void HandleIntersFailedToLoad()
    {
        isFullLoaded = false;
        if (acIntersFailedToLoad != null)
        {
            acIntersFailedToLoad();
        }
    }
    public void HandleIntersClosed()
    {
        isFullLoaded = false;
        if (acIntersClosed != null)
        {
            acIntersClosed();
        }
    }

    /// <summary>
    /// AndroidJavaRunnable takes no arguments, so the text is stored in toastString and read when
    /// showToast runs; a second call before then replaces it.
    /// </summary>
    public void showToastOnUiThread(string toastString)
    {
        this.toastString = toastString;
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(showToast));
    }

    void showToast()
    {
        Debug.Log(this + ": Running on UI thread");
        AndroidJavaClass toast = new AndroidJavaClass("android.widget.Toast");
        AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", toastString);
        // makeText gets the application context, the text as a java.lang.String and the
        // LENGTH_SHORT value read from the Toast class.
        AndroidJavaObject toastObject = toast.CallStatic<AndroidJavaObject>("makeText", context, javaString, toast.GetStatic<int>("LENGTH_SHORT"));
        toastObject.Call("show");
    }

    /// <summary>
    /// Unlike the parameterless overload, this calls the controller on the calling thread and
    /// passes the activity along with the type.
    /// </summary>
    public void CallShowVideoReward(int type)
    {
        Debug.LogError("IMO-CallShowVideoReward-: " + type);
        adsController.Call("showVideoReward", currentActivity, type);
    }
}
