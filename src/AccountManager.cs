/*
 * Keeps the user's stored profile and handles the welcome screen's username step. The static
 * userData is read from userdata.json under Application.dataPath when the class is first used,
 * other scripts read it, and UserData.Save writes it back. SaveWelcomeUsername accepts names of
 * two or more characters and saves them. It then swaps the welcome screen for the main menu and
 * has MainManager load the settings.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;

public class AccountManager : MonoBehaviour
{
    public enum PermissionState
    {
        basic,
        school,
        klasse
    }

    public enum Languages
    {
        deutsch,
        english
    }

    public enum AppearanceMode
    {
        light,
        dark
    }

    /// <summary>
    /// A static initializer runs when the type is first touched, so Application.dataPath must
    /// already be set by then; Program sets it at the start of Main.
    /// </summary>
    public static UserData userData = UserData.Get();

    //Werden von der Schule ersetzt
    public static string permissionSchoolPassword = "YOUR_SCHOOL_PASSWORD";
    public static string permissionClassPassword = "YOUR_CLASS_PASSWORD";

    [Header("WelcomeScreen")]
    public TMP_InputField IF_Welcome_Username;
    public TextMeshProUGUI txt_Welcome_Description;
    public MainManager mainManager;

    public static string userDataPath()
    {
        return Application.dataPath + "/userdata.json";
    }

    public void SetUpWelcomeScreen()
    {
        IF_Welcome_Username.text = string.Empty;
        txt_Welcome_Description.text = string.Empty;
    }

    //Weiter-Button des Willkommensbildschirms
    public void SaveWelcomeUsername()
    {
        string username = IF_Welcome_Username.text;
        // An empty or one-character name only shows the message in the chosen language, and the
        // welcome screen stays open.
        if (username.Length < 2)
        {
            txt_Welcome_Description.text = LanguageManager.SetText("Benutzername zu kurz", "Username too short");
            return;
        }
        userData.username = username;
        UserData.Save();

        mainManager.welcomeScreen.SetActive(false);
        mainManager.mainMenuScreen.SetActive(true);
        mainManager.LoadSettings();
    }

    public class UserData
    {
        public string username = string.Empty;
        public string klasse = string.Empty;
        public Languages language;
        public AppearanceMode appearance;
        public PermissionState permissionState;
        public bool fullScreen;
        //Minuten
        public int calendarRefreshTimeSpan = 5;
        public List<string> calendarEventsDone = new List<string>();

        public static UserData Get()
        {
            // A missing file gives all defaults. Newtonsoft fills a new instance, so fields absent
            // from the JSON keep their initial values, such as the refresh span of 5.
            if (!File.Exists(userDataPath())) return new UserData();

            return JsonConvert.DeserializeObject<UserData>(File.ReadAllText(userDataPath()));
        }

        public static void Save()
        {
            // Writes the static userData, not a given instance, as indented JSON.
            File.WriteAllText(userDataPath(), JsonConvert.SerializeObject(userData, Formatting.Indented));
        }
    }
}
