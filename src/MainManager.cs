/*
 * Drives app startup and the main menu. Awake hides the sub-screens, wires the shared error screen
 * into ExceptionHandler, and loads user data. It then either applies saved settings or opens the
 * welcome screen, and AfterStart takes over the updating. Updating is a handoff across two runs:
 * CheckForUpdates compares the running version with a downloaded one, unpacks the new build beside
 * the current folder, writes new.txt there holding the old folder path, copies user data over and
 * starts the new executable. On its first start the new build finds new.txt and deletes the old
 * folder.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Net.NetworkInformation;
using System.Net;
using System.Threading.Tasks;
using System.IO.Compression;
using System.IO;
using System;
using System.Diagnostics;
using System.Globalization;
using Debug = UnityEngine.Debug;
using static CalculationManager;
using static ExceptionHandler;
using static LanguageManager;
using static AccountManager;

public class MainManager : MonoBehaviour
{
    [Header("Screens")]
    public GameObject mainMenuScreen;
    public GameObject schoolcalendarScreen;
    public GameObject vertretungsplanScreen;
    public GameObject settingsScreen;
    public GameObject calculationScreen;
    public GameObject welcomeScreen;
    public GameObject datetimeSubScreenScreen;
    public GameObject autoUpdateScreen;
    public GameObject oberstufenBeraterScreen;
    public GameObject creditsScreen;
    public GameObject exitButton;

    [Header("SchoolCalendarScreens")]
    public GameObject calendar_NewEventScreen;
    public GameObject calendar_EventInformationScreen;
    public GameObject calendar_EventSubjectScreen;
    public GameObject calendar_EventTypeScreen;

    [Header("ErrorScreen")]
    public GameObject errorScreen;
    public TextMeshProUGUI txt_infoTitle;
    public TextMeshProUGUI txt_infoMessage;
    public TextMeshProUGUI txt_exceptionMessage;

    [Header("Buttons")]
    public Button bt_calculator;   
    public Button bt_vertretungsplan;   
    public Button bt_schoolcalendar;

    [Header("Sprites")]
    public Sprite image_btcalculator_enabled;   
    public Sprite image_btcalculator_darkmode_enabled;   
    public Sprite image_btvetretungsplan_enabled;   
    public Sprite image_btvetretungsplan_darkmode_enabled;   
    public Sprite image_btvetretungsplan_disabled;   
    public Sprite image_btvetretungsplan_darkmode_disabled;
    public Sprite image_btschoolcalendar_enabled;   
    public Sprite image_btschoolcalendar_darkmode_enabled;   
    public Sprite image_btschoolcalendar_disabled;   
    public Sprite image_btschoolcalendar_darkmode_disabled;

    [Header("Texts")]
    public TextMeshProUGUI txt_username;
    public TextMeshProUGUI txt_datetime;
    public TextMeshProUGUI txt_permission;
    public TextMeshProUGUI txt_updateState;

    [Header("Scripts")]
    public AccountManager accountManager;
    public LanguageManager lanManager;
    public AppearanceManager appearanceManager;

    [Header("Updates")]
    public string updateVersionUrl = "https://raw.githubusercontent.com/FenmeTra/SchoolApp/Data/version.txt";
    public string updateArchiveUrl = "https://github.com/FenmeTra/SchoolApp/archive/refs/heads/Data.zip";

    private void Awake()
    {
        //Setting windows acitve at the start
        mainMenuScreen.SetActive(true);
        schoolcalendarScreen.SetActive(false);
        vertretungsplanScreen.SetActive(false);
        settingsScreen.SetActive(false);
        calculationScreen.SetActive(false);
        welcomeScreen.SetActive(false);
        datetimeSubScreenScreen.SetActive(false);        
        exitButton.SetActive(false);
        autoUpdateScreen.SetActive(false);
        creditsScreen.SetActive(false);
        oberstufenBeraterScreen.SetActive(false);

        //Setting child windows active at the start
        calendar_EventInformationScreen.SetActive(false);
        calendar_NewEventScreen.SetActive(false);
        calendar_EventSubjectScreen.SetActive(false);
        calendar_EventTypeScreen.SetActive(false);

        //setting exception handler screens
        ExceptionHandler.errorScreen = errorScreen;
        // These assignments must be in place before ExceptionHandler.Start hides errorScreen.
        // Unity runs every Awake in the scene before any Start, so the handler finds them set.
        ExceptionHandler.txt_infoTitle = txt_infoTitle;
        ExceptionHandler.txt_infoMessage = txt_infoMessage;
        ExceptionHandler.txt_exceptionMessage = txt_exceptionMessage;

        //Deactivating Buttons during the start
        bt_vertretungsplan.enabled = false;
        bt_schoolcalendar.enabled = false;


        //Loading Settings from file if possible
        userData = AccountManager.UserData.Get();
        ExceptionHandler.ShowErrorScreen(new ExceptionData()
        {
            infoTitle = "hello",
            infoMessage = "its me",
            exceptionMessage = "api error",

        });
        UpdateDatetime();
        // A missing user data file means a first run: the welcome screen replaces the main menu
        // and the window is forced to 960×540 windowed.
        if (File.Exists(userDataPath())) LoadSettings();

        else
        {
            welcomeScreen.SetActive(true);
            mainMenuScreen.SetActive(false);
            accountManager.SetUpWelcomeScreen();
            Screen.SetResolution(960, 540, false);
        }

        StartCoroutine(AfterStart());
    }

    private IEnumerator AfterStart()
    {
        autoUpdateScreen.SetActive(true);
        // Waiting two frames lets the update screen render before the blocking file work below.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // Application.dataPath points at the build's data folder, so cutting its last segment
        // gives the folder holding the executable, and both marker files are looked for there.
        string newFilePath = Application.dataPath.Remove(Application.dataPath.LastIndexOf("/")) + "/new.txt";
        string sequenceFilePath = Application.dataPath.Remove(Application.dataPath.LastIndexOf("/")) + "/install.txt";
        // new.txt exists only in a freshly installed build and holds the previous build's folder.
        // That folder is deleted along with the marker and any startup shortcut named after the
        // product, and no update check runs on this start.
        if (File.Exists(newFilePath))
        {
            string deletePath = File.ReadAllText(newFilePath);
            DeleteFilesInFolder(deletePath);

            File.Delete(newFilePath);

            if (File.Exists(string.Format("{0}\\{1}.lnk", Environment.GetFolderPath(Environment.SpecialFolder.Startup), Application.productName)))
            {
                File.Delete(string.Format("{0}\\{1}.lnk", Environment.GetFolderPath(Environment.SpecialFolder.Startup), Application.productName));
            }

            autoUpdateScreen.SetActive(false);
        }
        else CheckForUpdates();
    }

    private async Task UpdateDatetime()
    {
        // Loops for the life of the app, refreshing the clock once per minute.
        while (true)
        {
            txt_datetime.text = DateTime.Now.ToShortTimeString() + "\n" + DateTime.Today.ToLongDateString();

            // Sleeps until the next full minute. For example, at 12:34:17 it waits 60 − 17 = 43 s,
            // so the display changes close to the minute boundary.
            int seconds = 60 - DateTime.Now.Second;
            await Task.Delay(seconds * 1000);
        }
    }

    public void LoadSettings()
    {
        UserData userData = AccountManager.userData;

        SetMainMenuButtons();
        txt_username.text = userData.username;
        lanManager.setLanguage(userData.language);

        // The appearance is only reapplied when the saved mode differs from the one
        // AppearanceManager currently has selected.
        if (userData.appearance != AppearanceManager.selectedAppearanceMode) appearanceManager.SetAppearance();

        //Setting to FullScreen or not
        if (userData.fullScreen)
        {
            // Full screen uses a fixed 1920×1080 and shows the clock panel and exit button, which
            // windowed mode hides.
            Screen.SetResolution(1920, 1080, true);

            datetimeSubScreenScreen.SetActive(true);
            exitButton.SetActive(true);
        }
        else
        {
            Screen.SetResolution(960, 540, false);

            datetimeSubScreenScreen.SetActive(false);
            exitButton.SetActive(false);
        }
    }

    public void SetMainMenuButtons()
    {
        // Every button is first reset to its disabled look, then enabled by permission. school
        // unlocks only bt_vertretungsplan, klasse unlocks it and bt_schoolcalendar, and any other
        // state leaves both off.
        bt_calculator.image.sprite = AppearanceManager.SetSprite(image_btcalculator_enabled, image_btcalculator_darkmode_enabled);

        bt_schoolcalendar.enabled = false;
        bt_schoolcalendar.image.sprite = AppearanceManager.SetSprite(image_btschoolcalendar_disabled, image_btschoolcalendar_darkmode_disabled);

        bt_vertretungsplan.enabled = false;
        bt_vertretungsplan.image.sprite = AppearanceManager.SetSprite(image_btvetretungsplan_disabled, image_btvetretungsplan_darkmode_disabled);

        UserData userData = UserData.Get();

        if (userData.permissionState == PermissionState.school)
        {
            bt_vertretungsplan.enabled = true;
            bt_vertretungsplan.image.sprite = AppearanceManager.SetSprite(image_btvetretungsplan_enabled, image_btvetretungsplan_darkmode_enabled);
        }

        if (userData.permissionState == PermissionState.klasse)
        {
            bt_vertretungsplan.enabled = true;
            bt_vertretungsplan.image.sprite = AppearanceManager.SetSprite(image_btvetretungsplan_enabled, image_btvetretungsplan_darkmode_enabled);
            bt_schoolcalendar.enabled = true;
            bt_schoolcalendar.image.sprite = AppearanceManager.SetSprite(image_btschoolcalendar_enabled, image_btschoolcalendar_darkmode_enabled);
        }    
    }

    public void Quit()
    {
        Application.Quit();
    }

    public async Task CheckForUpdates()
    {
        autoUpdateScreen.SetActive(true);
        txt_updateState.text = SetText("Suche nach Updates", "Searching for Updates");

        // Inside the editor the update check is skipped entirely.
        if (Application.isEditor)
        {
            autoUpdateScreen.SetActive(false);
            return;
        }

        try
        {
            // With no network available, the method falls through and only hides the update
            // screen.
            if(NetworkInterface.GetIsNetworkAvailable())
            {
                using (WebClient client = new())
                {
                    //Version Übeprüfung runtergeladen
                    string latestVersion = await client.DownloadStringTaskAsync(updateVersionUrl);

                    string[] currentversion = Application.version.Split('.');
                    string[] externalVersion = latestVersion.Split('.');
                    // NumberStyles.None allows no sign or whitespace. A downloaded text ending in
                    // a newline or space therefore fails here and lands in the catch as a
                    // FormatException.
                    if (!IsNumericVersion(externalVersion)) throw new FormatException("Invalid version format");

                    // Parts are compared left to right as numbers, stopping at the first
                    // difference. Current 1.2.3 against 1.3.0 is equal at 1 and lower at 2 versus
                    // 3, so the update runs; current 2.0 against 1.9 breaks at once. The
                    // downloaded version needs at least as many parts as Application.version,
                    // otherwise indexing it throws into the catch.
                    for (int i = 0; i < currentversion.Length; i++)
                    {
                        if (int.Parse(currentversion[i]) > int.Parse(externalVersion[i])) break;
                        if(int.Parse(currentversion[i]) < int.Parse(externalVersion[i]))
                        {
                            txt_updateState.text = SetText("Installiere Updates", "Installing Updates");

                            string downloadPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\SchoolAppBuild-" + latestVersion + "-zip.zip";
                            // The install folder is a sibling of the current app folder. For
                            // example, dataPath C:/Apps/SchoolApp-1.0/SchoolApp_Data loses two
                            // segments to C:/Apps and becomes C:/Apps\SchoolApp-1.1 for version
                            // 1.1.
                            string installPath = Application.dataPath.Remove(Application.dataPath.LastIndexOf("/")).
                                Remove(Application.dataPath.Remove(Application.dataPath.LastIndexOf("/")).LastIndexOf("/")) + "\\SchoolApp-" + latestVersion;
                            string copyPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\SchoolAppBuild-" + latestVersion + "-folder";

                            //Wenn eine Version vorhanden ist, dann die Version runterladen
                            await client.DownloadFileTaskAsync(updateArchiveUrl, downloadPath);

                            //Auspacken
                            ZipFile.ExtractToDirectory(downloadPath, copyPath);

                            File.Delete(downloadPath);

                            //Von Copy zum Download path verschieben
                            Directory.Move(copyPath + "\\SchoolApp-Data", installPath);
                            // The move above takes the archive's single top folder,
                            // SchoolApp-Data, to installPath and throws if that path already
                            // exists. This leaves copyPath empty, so a non-recursive delete is
                            // enough.
                            Directory.Delete(copyPath);

                            txt_updateState.text = SetText("Kopiere Daten", "Copying files");
                            //Datei erstellen um sie danach löschen zu können
                            File.Create(installPath + "\\new.txt").Close();
                            // This marker, holding the old app folder path, is what AfterStart in
                            // the new build reads to delete this installation.
                            File.WriteAllText(installPath + "\\new.txt", Application.dataPath.Remove(Application.dataPath.LastIndexOf("/")));

                            //Userdata reinpacken
                            if (File.Exists(userDataPath()))
                            {
                                // File.Copy does not overwrite, so the target must not already
                                // exist in the unpacked build.
                                File.Copy(userDataPath(), installPath + "/SchoolApp_Data/userdata.json");
                            }

                            //Credentials reinpacken
                            if (File.Exists(CalendarManager.credentialsFPath()))
                            {
                                File.Copy(CalendarManager.credentialsFPath(), installPath + "/SchoolApp_Data/credentials.json");
                            }

                            //Kalenderdaten reinpacken
                            if (Directory.Exists(Application.dataPath.Remove(Application.dataPath.LastIndexOf('/')) + "/SchoolCalendarData.json"))
                            {
                                // The calendar data path is checked and moved as a directory, so
                                // it travels to the new build instead of being copied.
                                Directory.Move(Application.dataPath.Remove(Application.dataPath.LastIndexOf('/')) + "/SchoolCalendarData.json", installPath + "/SchoolCalendarData.json");
                            }

                            txt_updateState.text = SetText("Starte neue Version", "Starting new version");
                            //Programm neustarten
                            Process.Start(installPath + "/SchoolApp.exe");
                            // Application.Quit does not stop this method immediately, so break
                            // leaves the comparison loop once the new process has been started.
                            Application.Quit();
                            break;
                        }
                    }
                }
            }            
        }
        catch (Exception ex)
        {
            // Any failure in download, parsing or file handling shows the error screen with only
            // the exception message, so ShowErrorScreen fills in its generic title and text.
            ShowErrorScreen(new ExceptionData { exceptionMessage = ex.Message });
        }
        // Reached after an error, after no update was found, and also after the handoff, because
        // quitting is not immediate.
        autoUpdateScreen.SetActive(false);
    }

    private static bool IsNumericVersion(string[] parts)
    {
        foreach (string part in parts)
        {
            // Empty parts, such as from 1..2 or a trailing dot, are rejected explicitly.
            if (part.Length == 0 || !int.TryParse(part, NumberStyles.None, CultureInfo.InvariantCulture, out _)) return false;
        }
        return true;
    }

    /// <summary>
    /// Deletes depth first: files, then each subfolder through recursion, then the folder itself.
    /// Each call swallows its own exceptions. A failure inside a subfolder stops only that
    /// subfolder's call, and its parent then fails to delete itself because it is not empty. A
    /// failure on a file skips the rest of that folder.
    /// </summary>
    private void DeleteFilesInFolder(string folderPath)
    {
        //Kann Fehler verursachen. Kein Benötigtent inportinat programfil
        try
        {
            // Delete files within the current folder
            string[] files = Directory.GetFiles(folderPath);
            foreach (string file in files) File.Delete(file);

            // Recursively delete files within subfolders
            string[] subfolders = Directory.GetDirectories(folderPath);
            foreach (string subfolder in subfolders) DeleteFilesInFolder(subfolder);

            //Deleted folders
            Directory.Delete(folderPath);
        }
        catch
        {

        }
    }
}
