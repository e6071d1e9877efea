/*
 * Drives the settings screen: it shows one sub-screen at a time, fills the name, class, theme,
 * language and access-level controls from the stored AccountManager user data, and writes each
 * change back through AccountManager.UserData.Save. SetUpSettingsScreen is the entry point; it
 * clears messages and replays the stored values through the setters, and because the theme and
 * language setters also save, opening the screen re-saves those values. Access levels take two
 * steps: SetPermissionsState records a pending choice in tempSelectedPermissions, and
 * SavePermissionsState checks the password for a higher level before committing it. Opening
 * sub-screen 3 starts a coroutine that calls that save when Return is pressed.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    /// <summary>
    /// Panels switched by OpenSubScreen; the array index is the value passed in, and index 3 is the
    /// one that arms the Return-key save.
    /// </summary>
    public GameObject[] subScreens;

    public TMP_InputField IF_Username;

    public TMP_InputField IF_Password;
    public TMP_InputField IF_Klasse;

    /// <summary>
    /// The placeholders display the stored name and class, because the input fields themselves are
    /// emptied after every save.
    /// </summary>
    public TextMeshProUGUI IF_Username_Placeholder;
    public TextMeshProUGUI IF_Klasse_Placeholder;
    public TextMeshProUGUI txt_Error;
    public TextMeshProUGUI txt_Success;
    //descriptions
    public TextMeshProUGUI txt_username_description;
    public TextMeshProUGUI txt_permissions_description;
    public TextMeshProUGUI txt_permissions_password_description;
    public TextMeshProUGUI txt_permissions_basic;
    public TextMeshProUGUI txt_permissions_school;
    public TextMeshProUGUI txt_permissions_class;
    public Button bt_light;
    public Button bt_dark;
    public Button bt_deutsch;
    public Button bt_english;
    /// <summary>
    /// Background of the save-permissions button: tinted red on a wrong password and green on a
    /// changed level, then reset to black or white with its alpha kept when a level is picked.
    /// </summary>
    public Image Image_btSavePerms;
    public GameObject image_Basic;
    public GameObject image_School;
    public GameObject image_Class;

    public GameObject ConfirmSubScreen;

    public Color colorSelected;

    /// <summary>
    /// Level picked in the UI but not yet committed; SetPermissionsState writes it and
    /// SavePermissionsState compares it with the stored level before saving.
    /// </summary>
    private AccountManager.PermissionState tempSelectedPermissions;

    /// <summary>
    /// The WaitForEnter coroutine that waits for Return; only one runs at a time.
    /// </summary>
    private Coroutine waitForEnter;

    /// <summary>
    /// Activates only the panel whose index matches and deactivates all others; an index outside
    /// the array leaves every panel hidden.
    /// </summary>
    public void OpenSubScreen(int index)
    {
        for (int i = 0; i < subScreens.Length; i++)
        {
            if (i == index)
            {
                subScreens[i].SetActive(true);
            }
            else
            {
                subScreens[i].SetActive(false);
            }
        }
        // Sub-screen 3 starts WaitForEnter, so pressing Return submits the permissions form; any other sub-screen stops it.
        if (waitForEnter != null)
        {
            StopCoroutine(waitForEnter);
        }
        if(index == 3)
        {
            waitForEnter = StartCoroutine(WaitForEnter());
        }
    }

    /// <summary>
    /// Always returns to sub-screen 0 with the confirm panel hidden and both messages empty. The
    /// highlight below marks only the stored level and never clears the other two labels;
    /// SavePermissionsState resets all three before it highlights the new one.
    /// </summary>
    public void SetUpSettingsScreen()
    {
        OpenSubScreen(0);
        AccountManager.UserData userData = AccountManager.UserData.Get();

        ConfirmSubScreen.SetActive(false);
        txt_Error.text = string.Empty;
        txt_Success.text = string.Empty;

        if (userData.permissionState == AccountManager.PermissionState.basic)
        {
            txt_permissions_basic.color = colorSelected;
        }
        if (userData.permissionState == AccountManager.PermissionState.school)
        {
            txt_permissions_school.color = colorSelected;
        }
        if (userData.permissionState == AccountManager.PermissionState.klasse)
        {
            txt_permissions_class.color = colorSelected;
        }
        // These setters restyle their controls; the theme and language ones also save, so this
        // rewrites the unchanged user data.
        SetUsername(userData.username);
        SetKlasse(userData.klasse);
        SetPermissionsState((int)userData.permissionState);
        SetAppearanceMode((int)userData.appearance);
        SetLanguage((int)userData.language);
    }

    /// <summary>
    /// Display only, nothing is saved: a name of one character or fewer falls back to the generic
    /// placeholder and the too-short hint. Example: "A" has length 1, so the placeholder reads
    /// Username.
    /// </summary>
    public void SetUsername(string username)
    {
        if (username.Length > 1)
        {
            IF_Username_Placeholder.text = username;
            txt_username_description.text = LanguageManager.SetText("Das ist dein Name, mit dem wir dich ansprechen", "This will be the name we call you with. Be creative!");
        }
        else
        {
            txt_username_description.text = LanguageManager.SetText("Benutzername zu kurz", "Username too short");
            IF_Username_Placeholder.text = LanguageManager.SetText("Benutzername", "Username");
        }
    }

    /// <summary>
    /// Rejects names shorter than two characters with the same hint that SetUsername shows, so both
    /// use the same limit (longer than 1 is shown, at least 2 is saved). On success the typed text
    /// is cleared and shown as the placeholder before the name is stored.
    /// </summary>
    public void SaveUsername(string username)
    {
        if (username.Length < 2)
        {
            txt_username_description.text = LanguageManager.SetText("Benutzername zu kurz", "Username too short");
            return;
        }
        IF_Username.text = string.Empty;
        IF_Username_Placeholder.text = username;
        txt_username_description.text = LanguageManager.SetText("Das ist dein Name, mit dem wir dich ansprechen", "This will be the name we call you with. Be creative!");
        AccountManager.userData.username = username;
        AccountManager.UserData.Save();
    }
    public void SetKlasse(string klasse)
    {
        if (klasse.Length > 0)
        {
            IF_Klasse_Placeholder.text = klasse;
        }
        else
        {
            IF_Klasse_Placeholder.text = LanguageManager.SetText("Deine Klasse", "Your Class");
        }
    }
    /// <summary>
    /// Any class text is stored, including an empty one. Clearing vertretungsplanIsLoaded makes the
    /// next VertretungsplanManager.LoadVertretungsplan download again for the new class instead of
    /// showing the list built for the old one.
    /// </summary>
    public void SaveKlasse(string klasse)
    {
        IF_Klasse.text = string.Empty;
        IF_Klasse_Placeholder.text = klasse;

        VertretungsplanManager.vertretungsplanIsLoaded = false;

        AccountManager.userData.klasse = klasse;
        AccountManager.UserData.Save();
    }

    /// <summary>
    /// First resets both buttons to the default text colour and the enabled state, then highlights
    /// and disables the one matching appearance, so the active mode cannot be clicked again. Any
    /// value other than 0 or 1 leaves both buttons unhighlighted and is still cast and saved.
    /// </summary>
    public void SetAppearanceMode(int appearance)
    {
        bt_light.GetComponentInChildren<TextMeshProUGUI>().color = AppearanceManager.SetColor(Color.black, Color.white);
        bt_light.enabled = true;
        bt_dark.GetComponentInChildren<TextMeshProUGUI>().color = AppearanceManager.SetColor(Color.black, Color.white);
        bt_dark.enabled = true;

        if (appearance == 0)
        {
            bt_light.GetComponentInChildren<TextMeshProUGUI>().color = colorSelected;
            bt_light.enabled = false;
        }
        else if (appearance == 1)
        {
            bt_dark.GetComponentInChildren<TextMeshProUGUI>().color = colorSelected;
            bt_dark.enabled = false;
        }
        AccountManager.userData.appearance = (AccountManager.AppearanceMode)appearance;
        AccountManager.UserData.Save();
    }
    /// <summary>
    /// Uses the same reset-then-highlight scheme as SetAppearanceMode and also tints the button
    /// background: 0 highlights the German button and 1 the English one.
    /// </summary>
    public void SetLanguage(int language)
    {
        //deutsch
        bt_deutsch.GetComponentInChildren<TextMeshProUGUI>().color = AppearanceManager.SetColor(Color.black, Color.white);
        bt_deutsch.enabled = true;
        //english
        bt_english.GetComponentInChildren<TextMeshProUGUI>().color = AppearanceManager.SetColor(Color.black, Color.white);
        bt_english.enabled = true;

        // Both backgrounds return to white before one is tinted; otherwise a language chosen
        // earlier would stay coloured.
        bt_deutsch.GetComponent<Image>().color = Color.white;
        bt_english.GetComponent<Image>().color = Color.white;

        if (language == 0)
        {
            bt_deutsch.GetComponentInChildren<TextMeshProUGUI>().color = colorSelected;
            bt_deutsch.enabled = false;
            bt_deutsch.GetComponent<Image>().color = colorSelected;
        }
        else if (language == 1)
        {
            bt_english.GetComponentInChildren<TextMeshProUGUI>().color = colorSelected;
            bt_english.enabled = false;
            bt_english.GetComponent<Image>().color = colorSelected;
        }

        AccountManager.userData.language = (AccountManager.Languages)language;
        AccountManager.UserData.Save();
    }

    /// <summary>
    /// Called when a level is picked. It shows that level's marker image and description and stores
    /// it as pending in tempSelectedPermissions; nothing is saved here. It also clears the
    /// password, the error text and the success text left from an earlier attempt.
    /// </summary>
    public void SetPermissionsState(int permissions)
    {
        //reset
        image_Basic.SetActive(false);
        image_School.SetActive(false);
        image_Class.SetActive(false);
        // Removes the red or green tint left by an earlier save and keeps the button's current
        // alpha.
        Image_btSavePerms.color = AppearanceManager.SetColor(new Color(0, 0, 0, Image_btSavePerms.color.a), new Color(1, 1, 1, Image_btSavePerms.color.a));
        IF_Password.text = string.Empty;
        txt_Error.text = string.Empty;
        txt_Success.enabled = false;

        if (permissions == 0)
        {
            image_Basic.SetActive(true);
            txt_permissions_description.text = LanguageManager.SetText("Zugriff auf den Schlauen Rechner", "Access to the Calculator");
            tempSelectedPermissions = AccountManager.PermissionState.basic;

        }
        else if (permissions == 1)
        {
            image_School.SetActive(true);
            txt_permissions_description.text = LanguageManager.SetText("Zugriff auf den Vertretungsplan", "Access to the Vertretungsplan");
            txt_permissions_password_description.text = LanguageManager.SetText("Das normale Vertretungsplan - Passwort", "The normal password of the Vertretungsplan");
            tempSelectedPermissions = AccountManager.PermissionState.school;

        }
        else if (permissions == 2)
        {
            image_Class.SetActive(true);
            txt_permissions_description.text = LanguageManager.SetText("Zugriff auf den SchulKalender", "Access to the SchoolCalendar");
            txt_permissions_password_description.text = LanguageManager.SetText("Das Klasseninterne - Passwort", "The class intern password");
            tempSelectedPermissions = AccountManager.PermissionState.klasse;
        }

        // Levels above basic need a class, so the class field and the password field both appear.
        if (permissions > 0)
        {
            IF_Password.gameObject.SetActive(true);
            IF_Klasse.gameObject.SetActive(true);
        }
        else
        {
            IF_Klasse.gameObject.SetActive(false);
            IF_Password.gameObject.SetActive(false);
        }
        // No password is asked when the picked level is not above the stored one. Example: picking
        // 1 while the stored level casts to 2 gives 1 <= 2, so only the class field stays visible.
        if(permissions <= (int)AccountManager.userData.permissionState)
        {
            IF_Password.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Commits tempSelectedPermissions. Only a raise checks the password, against the
    /// AccountManager value for the target level; a wrong password tints the button red and returns
    /// without saving. A lower or unchanged level is saved directly. Starting WaitForEnter first
    /// means the next Return press submits the form again.
    /// </summary>
    public void SavePermissionsState()
    {
        if (waitForEnter != null)
        {
            StopCoroutine(waitForEnter);
        }
        waitForEnter = StartCoroutine(WaitForEnter());
        txt_Error.text = string.Empty;
        txt_Success.enabled = false;

        // The > comparison uses the enum's declared order, so a higher level has a larger value.
        if (tempSelectedPermissions > AccountManager.userData.permissionState)
        {
            if (tempSelectedPermissions == AccountManager.PermissionState.school)
            {
                if (IF_Password.text != AccountManager.permissionSchoolPassword)
                {
                    txt_Error.text = LanguageManager.SetText("Falsches Passwort", "Wrong password");
                    Image_btSavePerms.color = new Color(1, 0, 0, Image_btSavePerms.color.a);
                    return;
                }
            }

            if (tempSelectedPermissions == AccountManager.PermissionState.klasse)
            {
                if (IF_Password.text != AccountManager.permissionClassPassword)
                {
                    txt_Error.text = LanguageManager.SetText("Falsches Passwort", "Wrong password");
                    Image_btSavePerms.color = new Color(1, 0, 0, Image_btSavePerms.color.a);
                    return;
                }
            }
        }
        // The green tint and the success text appear only when the level actually changes; saving
        // the same level again happens silently.
        if(tempSelectedPermissions != AccountManager.userData.permissionState)
        {
            Image_btSavePerms.color = new Color(0, 1, 0, Image_btSavePerms.color.a);
            txt_Success.text = LanguageManager.SetText("Berechtigungen gespeichert", "Permissions saved");
            txt_Success.enabled = true;
        }
        
        //make colors default
        txt_permissions_basic.color = AppearanceManager.SetColor(Color.black, Color.white);
        txt_permissions_school.color = AppearanceManager.SetColor(Color.black, Color.white);
        txt_permissions_class.color = AppearanceManager.SetColor(Color.black, Color.white);

        //highlight colors
        if (tempSelectedPermissions == AccountManager.PermissionState.basic)
        {
            txt_permissions_basic.color = colorSelected;
        }
        if (tempSelectedPermissions == AccountManager.PermissionState.school)
        {
            txt_permissions_school.color = colorSelected;
        }
        if (tempSelectedPermissions == AccountManager.PermissionState.klasse)
        {
            txt_permissions_class.color = colorSelected;
        }

        IF_Password.text = string.Empty;
        AccountManager.userData.permissionState = tempSelectedPermissions;
        AccountManager.UserData.Save();
    }

    /// <summary>
    /// Waits frame by frame until Return goes down, then runs SavePermissionsState, which starts
    /// this coroutine again, so each further press submits once more.
    /// </summary>
    IEnumerator WaitForEnter()
    {
        yield return new WaitUntil(() => Input.GetKeyDown(KeyCode.Return));
        SavePermissionsState();
    }
}
