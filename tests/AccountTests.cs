using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AccountTests
{
    public AccountTests()
    {
        Application.dataPath = Path.Combine(Path.GetTempPath(), "app-tests-" + Guid.NewGuid().ToString("N"), "Data");
        Directory.CreateDirectory(Application.dataPath);
    }

    [Fact]
    public void UserDataIsReadBackAfterSave_AndDefaultsWithoutFile()
    {
        var fresh = AccountManager.UserData.Get();
        Assert.Equal(string.Empty, fresh.username);
        Assert.Equal(string.Empty, fresh.klasse);
        Assert.Empty(fresh.calendarEventsDone);

        AccountManager.userData = fresh;
        fresh.username = "Mia";
        fresh.klasse = "7b";
        fresh.language = AccountManager.Languages.english;
        fresh.appearance = AccountManager.AppearanceMode.dark;
        fresh.permissionState = AccountManager.PermissionState.klasse;
        fresh.calendarEventsDone.Add("e1");
        AccountManager.UserData.Save();

        var read = AccountManager.UserData.Get();
        Assert.Equal("Mia", read.username);
        Assert.Equal("7b", read.klasse);
        Assert.Equal(AccountManager.Languages.english, read.language);
        Assert.Equal(AccountManager.AppearanceMode.dark, read.appearance);
        Assert.Equal(AccountManager.PermissionState.klasse, read.permissionState);
        Assert.Equal(new[] { "e1" }, read.calendarEventsDone);
    }

    [Fact]
    public void AppearanceChoosesLightOrDarkValue()
    {
        var light = new Sprite();
        var dark = new Sprite();
        AppearanceManager.selectedAppearanceMode = AccountManager.AppearanceMode.light;
        Assert.Same(light, AppearanceManager.SetSprite(light, dark));
        Assert.Equal(Color.black, AppearanceManager.SetColor(Color.black, Color.white));
        AppearanceManager.selectedAppearanceMode = AccountManager.AppearanceMode.dark;
        Assert.Same(dark, AppearanceManager.SetSprite(light, dark));
        Assert.Equal(Color.white, AppearanceManager.SetColor(Color.black, Color.white));
    }
}
