/*
 * Shows short Android toast messages. Start caches the Unity player activity and the application
 * context, on Android only. showToastOnUiThread stores the text and posts showToast to the
 * activity's UI thread, where a Toast is built with LENGTH_SHORT and shown.
 */
using UnityEngine;

public class ToastMessageScript : MonoBehaviour
{
    string toastString;
    AndroidJavaObject currentActivity;
    AndroidJavaClass UnityPlayer;
    AndroidJavaObject context;

    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        }
    }

    public void showToastOnUiThread(string toastString)
    {
        // The text passes through a field because the runnable takes no arguments; currentActivity
        // is set only on Android.
        this.toastString = toastString;
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(showToast));
    }

    void showToast()
    {
        AndroidJavaClass toast = new AndroidJavaClass("android.widget.Toast");
        AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", toastString);
        AndroidJavaObject toastObject = toast.CallStatic<AndroidJavaObject>("makeText", context, javaString, toast.GetStatic<int>("LENGTH_SHORT"));
        toastObject.Call("show");
    }
}
