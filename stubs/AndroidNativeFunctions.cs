// Stand-in for the device's native functions plug-in: the current activity answers every call
// with a log line, and the package name comes from the GAME_PACKAGE_NAME setting.
using UnityEngine;

public static class AndroidNativeFunctions
{
    public static AndroidJavaObject currentActivity { get; } = new AndroidJavaObject("com.unity3d.player.UnityPlayer.currentActivity");

    public static PackageInfo GetAppInfo() =>
        new PackageInfo { packageName = System.Environment.GetEnvironmentVariable("GAME_PACKAGE_NAME") ?? "com.example.story" };
}
