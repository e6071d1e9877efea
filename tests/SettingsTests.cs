/*
 * Tests the settings screen. Each test writes user data, builds the scene, opens the settings
 * screen and calls SetUpSettingsScreen. It then drives the buttons and checks both the widgets and
 * what AccountManager.UserData.Get returns from storage. MainManager.LoadSettings is called after
 * changes to see them reach the main screen.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : SceneTest
{
    SettingsManager settings;

    void Open(object userData)
    {
        WriteUserData(userData);
        Start();
        scene.Get<MainManager>().settingsScreen.SetActive(true);
        settings = scene.Get<SettingsManager>();
        settings.SetUpSettingsScreen();
    }

    /// <summary>
    /// The label's color shows which choice is selected.
    /// </summary>
    static Color Label(Button button) { return button.GetComponentInChildren<TMP_Text>().color; }

    [Theory]
    [InlineData("7b", "7b")]
    [InlineData("", "Your Class")]
    public void OpeningShowsStoredValues(string klasse, string klassePlaceholder)
    {
        // Appearance 1 is dark and language 1 is English. The button of each stored choice is
        // disabled, and the dark button's label takes the selected color.
        Open(new { username = "Mia", klasse, language = 1, appearance = 1, permissionState = 1 });
        Assert.Equal(new[] { true, false, false, false }, settings.subScreens.Select(s => s.activeSelf));
        Assert.False(settings.ConfirmSubScreen.activeSelf);
        Assert.Equal("", settings.txt_Error.text);
        Assert.Equal("", settings.txt_Success.text);
        Assert.Equal("Mia", settings.IF_Username_Placeholder.text);
        // An empty class falls back to the prompt text as the placeholder.
        Assert.Equal(klassePlaceholder, settings.IF_Klasse_Placeholder.text);
        Assert.Equal(settings.colorSelected, settings.txt_permissions_school.color);
        Assert.Equal(settings.colorSelected, Label(settings.bt_dark));
        Assert.False(settings.bt_dark.enabled || settings.bt_english.enabled);
        Assert.True(settings.bt_light.enabled && settings.bt_deutsch.enabled);
        Assert.Equal(Color.white, Label(settings.bt_light));

        // Sub-screens are counted from 0, so 2 shows the third; 4 is past the last of the four and
        // hides them all.
        settings.OpenSubScreen(2);
        Assert.Equal(new[] { false, false, true, false }, settings.subScreens.Select(s => s.activeSelf));
        settings.OpenSubScreen(4);
        Assert.DoesNotContain(settings.subScreens, s => s.activeSelf);
    }

    [Fact]
    public void NameAndClassAreStored()
    {
        Open(new { username = "Mia", language = 1 });
        // A one-letter name is refused and the stored name stays.
        settings.SaveUsername("A");
        Assert.Equal("Username too short", settings.txt_username_description.text);
        Assert.Equal("Mia", AccountManager.UserData.Get().username);

        settings.IF_Username.Type("Max");
        settings.SaveUsername("Max");
        // A saved name clears the input and becomes its placeholder.
        Assert.Equal("", settings.IF_Username.text);
        Assert.Equal("Max", settings.IF_Username_Placeholder.text);
        Assert.Equal("Max", AccountManager.UserData.Get().username);
        scene.Get<MainManager>().LoadSettings();
        Assert.Equal("Max", scene.Get<MainManager>().txt_username.text);

        // Set here so the test can see SaveKlasse clear it.
        VertretungsplanManager.vertretungsplanIsLoaded = true;
        settings.SaveKlasse("7b");
        Assert.Equal("7b", AccountManager.UserData.Get().klasse);
        Assert.False(VertretungsplanManager.vertretungsplanIsLoaded);
    }

    [Fact]
    public void ThemeAndLanguageAreStoredAndApplied()
    {
        Open(new { username = "Mia", language = 1 });
        settings.bt_dark.onClick.Invoke();
        Assert.Equal(AccountManager.AppearanceMode.dark, AccountManager.UserData.Get().appearance);
        Assert.False(settings.bt_dark.enabled);
        Assert.Equal(AccountManager.AppearanceMode.dark, AppearanceManager.selectedAppearanceMode);
        // Dark mode paints the first background black.
        Assert.Equal(Color.black, scene.Get<AppearanceManager>().backgrounds[0].color);

        settings.SetLanguage(0);
        Assert.Equal(AccountManager.Languages.deutsch, AccountManager.UserData.Get().language);
        Assert.Equal(settings.colorSelected, settings.bt_deutsch.GetComponent<Image>().color);
        Assert.Equal(Color.white, settings.bt_english.GetComponent<Image>().color);
        // With German set, SetText returns its first argument.
        Assert.Equal("ja", LanguageManager.SetText("ja", "yes"));
        scene.Get<MainManager>().LoadSettings();
        Assert.Equal("Rechner", scene.Get<MainManager>().bt_calculator.GetComponentInChildren<TMP_Text>().text);
    }

    [Fact]
    public void AccessLevelNeedsPasswordToGoUp()
    {
        Open(new { username = "Mia", language = 1 });
        var main = scene.Get<MainManager>();
        settings.OpenSubScreen(3);
        settings.SetPermissionsState(1);
        Assert.True(settings.image_School.activeSelf && settings.IF_Klasse.gameObject.activeSelf && settings.IF_Password.gameObject.activeSelf);
        Assert.Equal("The normal password of the Vertretungsplan", settings.txt_permissions_password_description.text);

        settings.IF_Password.Type("wrong");
        // A wrong password turns the save button red and leaves the level at basic.
        settings.SavePermissionsState();
        Assert.Equal("Wrong password", settings.txt_Error.text);
        Assert.Equal(new Color(1, 0, 0), settings.Image_btSavePerms.color);
        Assert.Equal(AccountManager.PermissionState.basic, AccountManager.UserData.Get().permissionState);

        settings.IF_Password.Type(AccountManager.permissionSchoolPassword);
        settings.SavePermissionsState();
        Assert.Equal(AccountManager.PermissionState.school, AccountManager.UserData.Get().permissionState);
        Assert.Equal(new Color(0, 1, 0), settings.Image_btSavePerms.color);
        Assert.True(settings.txt_Success.enabled);
        Assert.Equal("Permissions saved", settings.txt_Success.text);
        main.LoadSettings();
        // School level enables bt_vertretungsplan but not the school calendar button.
        Assert.True(main.bt_vertretungsplan.enabled && !main.bt_schoolcalendar.enabled);

        // One Return submits the form once while sub-screen 3 is open, also when it was opened again.
        settings.OpenSubScreen(1);
        settings.OpenSubScreen(3);
        settings.SetPermissionsState(2);
        settings.IF_Password.Type(AccountManager.permissionClassPassword);
        // The key is read on the next frame, which Engine.Frame runs.
        Input.Press(KeyCode.Return);
        Engine.Frame();
        Assert.Equal(AccountManager.PermissionState.klasse, AccountManager.UserData.Get().permissionState);
        Assert.True(settings.txt_Success.enabled);
        main.LoadSettings();
        // Class level also enables the school calendar.
        Assert.True(main.bt_schoolcalendar.enabled);

        settings.SetPermissionsState(0);
        Assert.False(settings.IF_Password.gameObject.activeSelf);
        settings.OpenSubScreen(1);
        // With sub-screen 1 open, Return does nothing, so the level stays at class.
        Input.Press(KeyCode.Return);
        Engine.Frame();
        Assert.Equal(AccountManager.PermissionState.klasse, AccountManager.UserData.Get().permissionState);
        // Going down to basic needs no password.
        settings.SavePermissionsState();
        Assert.Equal(AccountManager.PermissionState.basic, AccountManager.UserData.Get().permissionState);
    }
}
