/*
 * Vibrates an Android device through the platform vibrator service when Connect allows it.
 */
using UnityEngine;

public static class Vibration {

    /// <summary>
    /// These fields find the current activity and its vibrator service through JNI when the class
    /// is first used.
    /// </summary>
    public static AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    public static AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    public static AndroidJavaObject vibrator = currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");

    public static void vibrate(long duration)
    {
        if (Connect.vibrate)
        {
            // The duration is in milliseconds.
            vibrator.Call("vibrate", duration);
        }
    }
}
