/*
 * Static bridge from Unity to Java crash-reporting classes through AndroidJavaClass calls.
 * StartCrashManager registers the current activity with the app id and then copies device and app
 * constants into static properties. SaveException and ExceptionFileHeader use those values, so
 * they depend on StartCrashManager having run. The dialog methods forward button choices to the
 * Java side, and SaveException writes crash files into the Java side's files folder.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class CrashManagerPlugin
{
    /// <summary>
    /// Each property stays null until StartCrashManager reads it from the Java constants class.
    /// </summary>
    public static string FILES_PATH { get; private set; }
    public static string APP_PACKAGE { get; private set; }
    public static string APP_VERSION { get;  private set; }
    public static string ANDROID_VERSION { get; private set; }
    public static string PHONE_MANUFACTURER { get; private set; }
    public static string PHONE_MODEL { get; private set; }
    
    
    /// <summary>
    /// The Java side receives the GameObject name and two method names as strings, so it can call
    /// back by name.
    /// </summary>
    public static void SetUnityCallbacks(string callbackObjectName, string registerHandlerMethod, string alertDialogMethod)
    {
        // The using blocks release each Java reference when the call returns.
        using (AndroidJavaClass jcCrashManager = new AndroidJavaClass("net.hockeyapp.android.CrashManager"))
        {
            jcCrashManager.CallStatic("setUnityCallbacks", callbackObjectName, registerHandlerMethod, alertDialogMethod);
        }
    }
    
    public static void StartCrashManager(string appId)
    {
        using (AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            // get Java object : CurrentActivity
            using (AndroidJavaObject joCurrentActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaClass jcCrashManager = new AndroidJavaClass("net.hockeyapp.android.CrashManager"))
                {
                    jcCrashManager.CallStatic("register", joCurrentActivity, appId);
                }
                
                using (AndroidJavaClass jcConstants = new AndroidJavaClass("net.hockeyapp.android.Constants"))
                {
                    FILES_PATH = jcConstants.GetStatic<string>("FILES_PATH");
                    APP_PACKAGE = jcConstants.GetStatic<string>("APP_PACKAGE");
                    APP_VERSION = jcConstants.GetStatic<string>("APP_VERSION");
                    ANDROID_VERSION = jcConstants.GetStatic<string>("ANDROID_VERSION");
                    PHONE_MANUFACTURER = jcConstants.GetStatic<string>("PHONE_MANUFACTURER");
                    PHONE_MODEL = jcConstants.GetStatic<string>("PHONE_MODEL");
                }
            }
        }
    }
    
    /// <summary>
    /// Both dialog methods fetch the current activity fresh on each call and pass it to the
    /// matching static Java method.
    /// </summary>
    public static void OnAlertDialogNegativeButton()
    {
        using (AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            // get Java object : CurrentActivity
            using (AndroidJavaObject joCurrentActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaClass jcCrashManager = new AndroidJavaClass("net.hockeyapp.android.CrashManager"))
                {
                    jcCrashManager.CallStatic("onAlertDialogNegativeButton", joCurrentActivity);
                }
            }
        }
    }
    
    public static void OnAlertDialogPositiveButton()
    {
        using (AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            // get Java object : CurrentActivity
            using (AndroidJavaObject joCurrentActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaClass jcCrashManager = new AndroidJavaClass("net.hockeyapp.android.CrashManager"))
                {
                    jcCrashManager.CallStatic("onAlertDialogPositiveButton", joCurrentActivity);
                }
            }
        }
    }
    
    public static void SaveException(string logString, string userId)
    {
        // A fresh GUID names both files, pairing "<guid>.stacktrace" with "<guid>.user", which
        // holds the user id.
        string uuid = System.Guid.NewGuid().ToString();
        
        // While FILES_PATH is still null, Path.Combine throws, so this needs StartCrashManager to
        // have run first.
        string stackTraceFilePath = Path.Combine(FILES_PATH, uuid + ".stacktrace");
        // StreamWriter creates the file or overwrites an existing one.
        StreamWriter stackTraceFileStream = new StreamWriter(stackTraceFilePath);
        
        stackTraceFileStream.Write(logString);
        stackTraceFileStream.Flush();
        stackTraceFileStream.Close();
        
        string userIdFilePath = Path.Combine(FILES_PATH, uuid + ".user");
        StreamWriter userIdFileStream = new StreamWriter(userIdFilePath);
        
        userIdFileStream.Write(userId);
        userIdFileStream.Flush();
        userIdFileStream.Close();
    }
    
    public static string ExceptionFileHeader()
    {
        // Produces "Key: value" lines for package, version, OS, manufacturer, model and UTC date,
        // ending with a blank line so the exception text starts after it.
        StringBuilder headerContent = new StringBuilder();
        
        headerContent.Append("Package: " + APP_PACKAGE + "\n");
        headerContent.Append("Version: " + APP_VERSION + "\n");
        headerContent.Append("OS: " + ANDROID_VERSION + "\n");
        headerContent.Append("Manufacturer: " + PHONE_MANUFACTURER + "\n");
        headerContent.Append("Model: " + PHONE_MODEL + "\n");
        // DateTime.ToString without arguments uses the current culture's format.
        headerContent.Append("Date: " + DateTime.UtcNow.ToString() + "\n");
        headerContent.Append("\n");
        
        return headerContent.ToString();
    }
}
