/*
 * Turns Unity error and exception log messages into a localized error screen, and lets other code
 * open that screen with its own texts. The screen objects are static fields that MainManager.Awake
 * fills in. Start, the log callback and ShowErrorScreen all depend on that assignment having
 * happened first.
 */
using System;
using UnityEngine;
using TMPro;
using static LanguageManager;
using static AccountManager;
using static CalendarManager;

public class ExceptionHandler : MonoBehaviour
{
    public static GameObject errorScreen;

    public static TextMeshProUGUI txt_infoTitle;
    public static TextMeshProUGUI txt_infoMessage;
    public static TextMeshProUGUI txt_exceptionMessage;

    private void Start()
    {
        errorScreen.SetActive(false);

        // Every later Debug.LogError call, logged exception or uncaught exception reaches
        // _onLogMessageReceived, including the ones raised by ThrowLogError.
        Application.logMessageReceived += _onLogMessageReceived;
    }

    private void _onLogMessageReceived(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception) ShowErrorScreen(new()
        {
            exceptionMessage = condition,

            infoTitle = SetText("Ein unbekannter Fehler ist aufgetreten", "An unknown error occured"),
            infoMessage = SetText("Falls der Fehler weiterhin bestehen sollte, kontaktiere die Entwickler und melde das Problem.",
                "If the error persists, contact die developers and report the error."),
        });
    }

    public static void ShowErrorScreen(ExceptionData e)
    {
        // Each null field falls back to a generic localized text. An empty, non-null exception
        // message still gets the "Details: " prefix.
        txt_infoTitle.text = (e.infoTitle == null) ? SetText("Ein Fehler ist aufgretreten", "An Error occured") : e.infoTitle;
        txt_infoMessage.text = (e.infoMessage == null) ? SetText("Etwas ist schiefgelaufen... Versuch es später erneut!", "Something went wrong... Try again later!") : e.infoMessage;
        txt_exceptionMessage.text = (e.exceptionMessage == null) ? string.Empty : "Details: " + e.exceptionMessage;
        errorScreen.SetActive(true);
    }

    public static void ThrowLogError(ExceptionData e)
    {
        Debug.Log(e.infoTitle + " | " + e.exceptionMessage);
        // LogError raises LogType.Error, so the log callback above also opens the generic error
        // screen.
        Debug.LogError(e.exceptionMessage + " | " + e.exceptionStackTrace);
    }
}

public class ExceptionData
{
    public string infoTitle;
    public string infoMessage;
    public string exceptionMessage;
    public string exceptionStackTrace;
}

public class ExceptionHandledData
{
    public bool exceptionOccured;
    public object[] args = new object[0];
}
