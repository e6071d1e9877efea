/*
 * Drives the app's start-up through the SceneTest harness. Each test may first write stored user
 * data, then calls Start() and checks which screens are shown and what the managers have set. The
 * tests cover first-run name entry, applying stored settings, quitting, the update check against a
 * LocalServer, removing an old install after an update, and the error screen that a logged error
 * opens.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void FirstStartAsksForNameThenShowsMainMenu()
    {
        // With no user data written first, start-up shows the welcome screen instead of the main
        // menu.
        Start();
        Assert.True(Shown("welcomeScreen"));
        Assert.False(Shown("mainMenuScreen"));

        // A one-letter name is rejected with the short-name message and nothing is saved, so the
        // user data file must still be absent.
        Find<TMP_InputField>("IF_Welcome_Username").Type("A");
        scene.Get<AccountManager>().SaveWelcomeUsername();
        Assert.Equal("Benutzername zu kurz", Find<TMP_Text>("txt_Welcome_Description").text);
        Assert.False(File.Exists(AccountManager.userDataPath()));

        // A three-letter name is accepted: saving writes the user data file, switches from the
        // welcome screen to the main menu and shows the name there.
        Find<TMP_InputField>("IF_Welcome_Username").Type("Mia");
        scene.Get<AccountManager>().SaveWelcomeUsername();
        Assert.True(File.Exists(AccountManager.userDataPath()));
        Assert.False(Shown("welcomeScreen"));
        Assert.True(Shown("mainMenuScreen"));
        Assert.Equal("Mia", Find<TMP_Text>("txt_username").text);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void LaterStartAppliesStoredSettings(int permissionState, bool fullScreen)
    {
        // Language 1 gives the English button label, and appearance 1 gives dark mode with black
        // backgrounds. Of the two cases, only permissionState 2 enables the school calendar
        // button. fullScreen chooses 1920x1080 over 960x540 and also switches the date/time panel
        // and the exit button on or off.
        WriteUserData(new { username = "Mia", language = 1, appearance = 1, permissionState, fullScreen });
        Start();
        var main = scene.Get<MainManager>();
        Assert.Equal("Mia", main.txt_username.text);
        Assert.Equal("Calculator", main.bt_calculator.GetComponentInChildren<TMP_Text>().text);
        Assert.Equal(AccountManager.AppearanceMode.dark, AppearanceManager.selectedAppearanceMode);
        Assert.Equal(Color.black, scene.Get<AppearanceManager>().backgrounds[0].color);
        Assert.True(main.bt_calculator.enabled && main.bt_vertretungsplan.enabled);
        Assert.Equal(permissionState == 2, main.bt_schoolcalendar.enabled);
        Assert.Equal(fullScreen ? 1920 : 960, Screen.width);
        Assert.Equal(fullScreen ? 1080 : 540, Screen.height);
        Assert.Equal(fullScreen, Screen.fullScreen);
        Assert.Equal(fullScreen, main.datetimeSubScreenScreen.activeSelf);
        Assert.Equal(fullScreen, main.exitButton.activeSelf);
        Assert.Contains(DateTime.Today.ToLongDateString(), main.txt_datetime.text);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Start();
        bool quit = false;
        // Quit is checked through the quitting event, because the process is not expected to end
        // here.
        Application.quitting += () => quit = true;
        scene.Get<MainManager>().Quit();
        Assert.True(quit);
    }

    [Fact]
    public void UpdateCheckAsksTheServerOnlyOutsideTheEditor()
    {
        using (var server = new LocalServer())
        {
            // Both variables are cleared in the finally block so that later tests start without
            // them.
            Environment.SetEnvironmentVariable("SERVER_URL", server.url.TrimEnd('/'));
            // The update downloads to the Desktop folder; under Mono XDG_DESKTOP_DIR sets it.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Path.Combine(folder, "Desktop"));
            try
            {
                server.files["/version.txt"] = "1.0.0";
                WriteUserData(new { username = "Mia", language = 1 });
                // Inside the editor no request is made at all.
                Start();
                Assert.Empty(server.requested);

                Application.isEditor = false;
                // Outside the editor only the version file is fetched; with 1.0.0 on the server
                // the update screen stays hidden.
                Start();
                Assert.Equal(new[] { "/version.txt" }, server.requested);
                Assert.False(Shown("autoUpdateScreen"));

                // A newer version makes start-up download Data.zip and report Installing Updates;
                // the test then expects the error screen rather than the update screen.
                server.files["/version.txt"] = "1.1.0";
                Start();
                Assert.Contains("/Data.zip", server.requested);
                Assert.Equal("Installing Updates", scene.Get<MainManager>().txt_updateState.text);
                Assert.False(Shown("autoUpdateScreen"));
                Assert.True(Shown("errorScreen"));
            }
            finally { Environment.SetEnvironmentVariable("SERVER_URL", null); Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", null); }
        }
        // With the server gone and the variables cleared, a start outside the editor still does
        // not show the update screen.
        Application.isEditor = false;
        Start();
        Assert.False(Shown("autoUpdateScreen"));
    }

    [Fact]
    public void StartAfterUpdateDeletesOldInstall()
    {
        // The setup start-up looks for after an update is an old install with a nested folder,
        // plus new.txt whose content is that install's path.
        string old = Path.Combine(folder, "old");
        Directory.CreateDirectory(Path.Combine(old, "sub"));
        File.WriteAllText(Path.Combine(old, "a.txt"), "a");
        File.WriteAllText(Path.Combine(old, "sub", "b.txt"), "b");
        File.WriteAllText(Path.Combine(folder, "new.txt"), old);
        Start();
        // Start-up removes the whole old folder, subfolder included, and also the new.txt marker.
        Assert.False(Directory.Exists(old));
        Assert.False(File.Exists(Path.Combine(folder, "new.txt")));
    }

    [Theory]
    [InlineData(1, "An unknown error occured")]
    [InlineData(0, "Ein unbekannter Fehler ist aufgetreten")]
    public void LoggedErrorShowsErrorScreen(int language, string title)
    {
        WriteUserData(new { username = "Mia", language });
        Start();
        Assert.False(Shown("errorScreen"));
        // Logging an error after start-up opens the error screen, with the title in the stored
        // language and the message prefixed with Details.
        Debug.LogError("boom");
        Assert.True(Shown("errorScreen"));
        Assert.Equal(title, Find<TMP_Text>("txt_infoTitle").text);
        Assert.Equal("Details: boom", Find<TMP_Text>("txt_exceptionMessage").text);

        // An empty ExceptionData shows a different title in the same language.
        ExceptionHandler.ShowErrorScreen(new ExceptionData());
        Assert.Equal(language == 1 ? "An Error occured" : "Ein Fehler ist aufgretreten", Find<TMP_Text>("txt_infoTitle").text);
    }
}
