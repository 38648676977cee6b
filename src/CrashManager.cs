/*
 * Hooks managed exceptions into a native Android crash reporter. When AppIdentifier is set, Awake
 * hands this object's name and two callback method names to the plugin and starts it. The native
 * side then calls back RegisterExceptionHandlers, which subscribes to unhandled exceptions and the
 * log stream; each caught exception is written out as a crash file through CrashManagerPlugin. The
 * dialog path keeps stopGame true until the dialog is dismissed.
 */
using System;
using System.Text;
using UnityEngine;

public class CrashManager: MonoBehaviour
{
    public static string AppIdentifier;
    
    public static bool stopGame = true;
    
    private bool displayingDialog;
    
    public void Awake()
    {
        // AppIdentifier must be set before this component awakes; otherwise nothing is registered.
        if (string.IsNullOrEmpty(AppIdentifier))
        {
            return;
        }
        
        CrashManagerPlugin.SetUnityCallbacks(name, "RegisterExceptionHandlers", "UnShowDialog");
        CrashManagerPlugin.StartCrashManager(AppIdentifier);
    }
    
    public void RegisterExceptionHandlers(string useless)
    {
        AppDomain.CurrentDomain.UnhandledException += OnUnresolvedException;
        Application.RegisterLogCallback(OnResolvedException);

        // stopGame starts true and is cleared here only when no crash dialog is up; otherwise
        // OnAlertDialogPopOff clears it.
        if (!displayingDialog)
        {
            stopGame = false;
        }
    }
    
    public void ShowDialog(string useless)
    {
        displayingDialog = true;
        
        AlertDialogModule.Alert(HNStrings.Get(HNString.CRASH_TITLE),
                                HNStrings.Get(HNString.CRASH_CONTENT),
                                HNStrings.Get(HNString.CRASH_CANCEL_BUTTON),
                                HNStrings.Get(HNString.CRASH_YES_BUTTON),
                                OnAlertDialogButton,
                                null,
                                OnAlertDialogPopOff);
    }
    
    public void UnShowDialog(string useless)
    {
        HNDebug.Log("[CrashReport] find CrashFile");
        
        // Answers the native side as if the positive button had been pressed, without showing any
        // dialog.
        CrashManagerPlugin.OnAlertDialogPositiveButton();
        displayingDialog = false;
    }
    
    public void OnAlertDialogButton(string buttonIdentifier, string inputText, object context)
    {
        // Buttons are matched by their localized labels, so these must equal the strings passed to
        // Alert in ShowDialog.
        if (buttonIdentifier == HNStrings.Get(HNString.CRASH_CANCEL_BUTTON))
        {
            CrashManagerPlugin.OnAlertDialogNegativeButton();
        }
        else if (buttonIdentifier == HNStrings.Get(HNString.CRASH_YES_BUTTON))
        {
            CrashManagerPlugin.OnAlertDialogPositiveButton();
        }
    }
    
    public void OnAlertDialogPopOff()
    {
        displayingDialog = false;
        stopGame = false;
    }
    
    public void OnResolvedException(string logString, string stackTraceString, LogType type)
    {
        // Only LogType.Exception entries are saved; errors, asserts, warnings and plain logs are
        // ignored.
        if (type == LogType.Exception)
        {
            SaveException(logString, stackTraceString);

            TryToRecover();
        }
    }
    
    public void OnUnresolvedException(System.Object sender, UnhandledExceptionEventArgs args)
    {
        Exception e = args.ExceptionObject as Exception;
        SaveException(e.Message, e.StackTrace);
        
        TryToRecover();
    }
    
    private void TryToRecover()
    {
    }
    
    private static void SaveException(string logString, string stackTraceString)
    {
        StringBuilder exceptionContent = new StringBuilder();
        
        exceptionContent.Append(CrashManagerPlugin.ExceptionFileHeader());
        exceptionContent.Append(logString);
        exceptionContent.Append("\n");
        
        string cvtStackTraceString = ChangeExceptionFormat(stackTraceString);
        exceptionContent.Append(cvtStackTraceString);
        
        CrashManagerPlugin.SaveException(exceptionContent.ToString(), SystemInfo.deviceUniqueIdentifier);
    }
    
    private static string ChangeExceptionFormat(string stackTraceString)
    {
        // Example: "A.B ()\nC.D ()\n" becomes "  at A.B () (unknown:unknown)\n  at C.D ()
        // (unknown:unknown)\n"; blank lines are dropped, and an empty trace gives an empty string.
        string[] splits = stackTraceString.Split(new char[]{'\n'}, StringSplitOptions.RemoveEmptyEntries);
        
        string result = string.Empty;
        
        for (int i = 0; i < splits.Length; ++i)
        {
            result += "  at " + splits[i] + " (unknown:unknown)\n";
        }
        
        return result;
    }
}
