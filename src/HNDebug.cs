/*
 * Static logging wrapper used across the program. Every method except LogFatal does nothing unless
 * Settings.isDebugBuild is set, and every method drops a null message. On the iOS player the text
 * goes to the native HNIOSNativeLog function, which takes only a string, so the log level and
 * context object are lost; on other platforms the matching UnityEngine.Debug call is used.
 * LogFatal skips the debug-build check and logs as an error.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using System.Runtime.InteropServices;

public static class HNDebug {
    /// <summary>
    /// "__Internal" binds to native code linked statically into the iOS build, so this call is made
    /// only when the platform is IPhonePlayer.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void HNIOSNativeLog(string message);


    #region public method

    public static void Log(object message) {
        if (!Settings.isDebugBuild || null == message) {
            return;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            HNIOSNativeLog(message.ToString());
        }
        else {
            Debug.Log(message);
        }
    }

    public static void Log(object message, Object context) {
        if (!Settings.isDebugBuild || null == message) {
            return;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            HNIOSNativeLog(message.ToString());
        }
        else {
            Debug.Log(message, context);
        }
    }

    public static void LogError(object message) {
        if (!Settings.isDebugBuild || null == message) {
            return;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            HNIOSNativeLog(message.ToString());
        }
        else {
            Debug.LogError(message);
        }
    }

    public static void LogFatal(object message) {
        if (null == message) {
            return;
        }
        //hack to force log fatal error to show even in non-debug environment
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            HNIOSNativeLog(message.ToString());
        }
        else {
            Debug.LogError(message);
        }
    }

    public static void LogError(object message, Object context) {
        if (!Settings.isDebugBuild || null == message) {
            return;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            HNIOSNativeLog(message.ToString());
        }
        else {
            Debug.LogError(message, context);
        }
    }

    public static void LogWarning(object message) {
        if (!Settings.isDebugBuild || null == message) {
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            HNIOSNativeLog(message.ToString());
        }
        else {
            Debug.LogWarning(message);
        }
    }

    public static void LogWarning(object message, Object context) {
        if (!Settings.isDebugBuild || null == message) {
            return;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            HNIOSNativeLog(message.ToString());
        }
        else {
            Debug.LogWarning(message, context);
        }
    }

    #endregion
}
