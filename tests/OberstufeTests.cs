/*
 * Checks the upper-school course planner and some small UI helpers through the scene. The planner
 * tests press course buttons with SetLK1, SetLK2, SetGK, SetErsatz and the other setters. They
 * read choices from each button's img child and read the finished plan from the messages logged
 * when ContinueScreens(7) runs. Each test instance adds an Application.logMessageReceived handler
 * to collect those messages and removes it when disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OberstufeTests : SceneTest, IDisposable
{
    /// <summary>
    /// Every logged message, in order; Plan clears it first so only one plan is read.
    /// </summary>
    readonly List<string> log = new List<string>();

    public OberstufeTests() { Application.logMessageReceived += Note; }
    /// <summary>
    /// Removing the handler stops a finished test's log from filling with messages from later
    /// tests.
    /// </summary>
    public void Dispose() { Application.logMessageReceived -= Note; }
    void Note(string condition, string stackTrace, LogType type) { log.Add(condition); }

    OberstufenManager Planner()
    {
        Start();
        scene.Get<MainManager>().oberstufenBeraterScreen.SetActive(true);
        return scene.Get<OberstufenManager>();
    }

    string Plan(OberstufenManager o)
    {
        log.Clear();
        // Step 7 prints the plan as log lines, which the tests search by substring.
        o.ContinueScreens(7);
        return string.Join("\n", log);
    }

    /// <summary>
    /// A button counts as chosen when the Image on its img child is enabled; Single throws if there
    /// is no such child or more than one.
    /// </summary>
    static bool Marked(Button button) { return button.GetComponentsInChildren<Image>().Single(i => i.name == "img").enabled; }

    [Fact]
    public void PlannerWalksThroughScreensAndPrintsPlan()
    {
        var o = Planner();
        o.SetLK1(0);
        o.SetLK2(3);
        o.SetGK(2);
        // With English as LK2 and GK choice 2, step 5 opens the language replacement screen
        // instead of the profile screen.
        o.ContinueScreens(5);
        Assert.True(Shown("screen_ersatz_sprache"));
        Assert.False(Shown("screen_profil"));
        o.SetProfil(1);
        o.Set2Fremdsprache(2);
        string plan = Plan(o);
        // Each line is searched on its own, so their order in the plan does not matter.
        foreach (string line in new[] { "LK 1: mathe", "LK 2: englisch", "Musik: 2", "Profil: gewi", "2. Fremdsprache: latein", "Chemie: True" })
            Assert.Contains(line, plan);
        Assert.True(Shown("screen_schaubild_ende"));
        Assert.True(Marked(o.bt_mathe) && Marked(o.bt_english) && Marked(o.bt_fremdsprache) && Marked(o.bt_gewi) && Marked(o.bt_latein2));
        Assert.False(Marked(o.bt_deutsch) || Marked(o.bt_physik) || Marked(o.bt_bio) || Marked(o.bt_geschichte));
        Assert.False(Marked(o.bt_nawi) || Marked(o.bt_kuepro) || Marked(o.bt_franzoesisch2) || Marked(o.bt_russisch2));

        // Turning astronomy on and choosing replacement 6 makes chemistry drop out.
        o.SetGK(4);
        o.SetErsatz(6);
        Assert.Contains("Chemie: False", Plan(o));
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(3, false)]
    public void WithoutLanguageReplacementProfileComesNext(int lk2, bool secondLanguage)
    {
        // Either half alone, LK2 index 0 with GK 2 or English as LK2 without it, leads straight to
        // the profile screen.
        var o = Planner();
        o.SetLK2(lk2);
        if (secondLanguage) o.SetGK(2);
        o.ContinueScreens(5);
        Assert.True(Shown("screen_profil"));
        Assert.False(Shown("screen_ersatz_sprache"));
    }

    [Fact]
    public void MusicOrArtStaysChosen()
    {
        var o = Planner();
        // GK 0 marks art and prints Musik 1, and GK 1 marks music and prints 0. Pressing 1 again
        // gives 2, the value the first test prints when nothing was chosen.
        o.SetGK(0);
        Assert.False(Marked(o.bt_musik));
        Assert.True(Marked(o.bt_kunst));
        Assert.Contains("Musik: 1", Plan(o));
        o.SetGK(1);
        Assert.True(Marked(o.bt_musik));
        Assert.False(Marked(o.bt_kunst));
        Assert.Contains("Musik: 0", Plan(o));
        o.SetGK(1);
        Assert.Contains("Musik: 2", Plan(o));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(2)]
    public void AstronomyReplacesPhysicsUnlessItIsLK2(int lk2)
    {
        var o = Planner();
        o.SetLK2(lk2);
        // With LK2 index 0 the physics astronomy button cannot be pressed, so the press of 3 is
        // ignored and 5, on biology, stays. Otherwise the later press, 3, wins.
        Assert.Equal(lk2 != 0, o.bt_physik_astro.interactable);
        o.SetGK(4);
        o.SetErsatz(5);
        o.SetErsatz(3);
        Assert.Equal(lk2 != 0, Marked(o.bt_physik_astro));
        Assert.Equal(lk2 == 0, Marked(o.bt_bio_astro));
        string plan = Plan(o);
        // Physics GK is false in both rows, and biology keeps its GK only when physics took the
        // replacement.
        Assert.Contains("Physik GK:False", plan);
        Assert.Contains("BIO GK:" + (lk2 != 0), plan);
        Assert.Contains("Astro: True", plan);

        // Pressing astronomy again clears both marks and gives the replaced subject back.
        o.SetGK(4);
        Assert.False(Marked(o.bt_physik_astro) || Marked(o.bt_bio_astro));
        plan = Plan(o);
        Assert.Contains("Physik GK:" + (lk2 != 0), plan);
        Assert.Contains("BIO GK:True", plan);
    }

    [Fact]
    public void InfoAndLanguageReplaceOneOfGeoAndGrw()
    {
        var o = Planner();
        // Informatics takes one of geography and GRW; of the two presses, the later one, 2, stays
        // marked.
        o.SetGK(3);
        o.SetErsatz(1);
        o.SetErsatz(2);
        Assert.True(Marked(o.bt_grw_info));
        Assert.False(Marked(o.bt_geo_info));
        string plan = Plan(o);
        Assert.Contains("Geo: True", plan);
        Assert.Contains("GRW: False", plan);

        o = Planner();
        o.SetLK2(3);
        o.SetGK(2);
        // The same holds for the language replacement, with presses 9 and 10.
        o.SetErsatz(9);
        o.SetErsatz(10);
        Assert.True(Marked(o.bt_grw_sprachen));
        Assert.False(Marked(o.bt_geo_sprachen));
        plan = Plan(o);
        Assert.Contains("Geo: True", plan);
        Assert.Contains("GRW: False", plan);

        // geography given back by informatics can be replaced again; astronomy off gives back what it replaced
        o = Planner();
        o.SetGK(3);
        o.SetErsatz(1);
        // Pressing 1 twice takes the replacement back, which frees geography for astronomy and
        // languages.
        o.SetErsatz(1);
        o.SetGK(4);
        Assert.True(o.bt_geo_astro.interactable && o.bt_geo_sprachen.interactable);
        o.SetErsatz(7);
        Assert.Contains("Geo: False", Plan(o));
        o.SetGK(4);
        Assert.Contains("Geo: True", Plan(o));
    }

    [Fact]
    public void AnimationsSetAnimatorBools()
    {
        Start();
        var ui = scene.Get<UiAnimationManager>();
        var button = Find<Animator>("bt_calculator");
        ui.MouseEnter(button);
        Assert.True(button.GetBool("MouseEnter"));
        ui.MouseExit(button);
        Assert.False(button.GetBool("MouseEnter"));

        var fullscreen = Find<Animator>("switch_Fullscreen");
        var autostart = Find<Animator>("switch_Autostart");
        // The toggle flags are static and outlive a test, so they are read first; two presses must
        // flip them and then restore them.
        bool wasFullscreen = UiAnimationManager.ToggleFullscreen_Switch_is_on, wasAutostart = UiAnimationManager.ToggleAutostart_is_on;
        ui.ToggleFullscren_SwitchOn(fullscreen);
        ui.ToggleAutostart_SwitchOn(autostart);
        Assert.True(UiAnimationManager.ToggleFullscreen_Switch_is_on != wasFullscreen && fullscreen.GetBool("on") != wasFullscreen);
        Assert.True(UiAnimationManager.ToggleAutostart_is_on != wasAutostart && autostart.GetBool("on") != wasAutostart);
        ui.ToggleFullscren_SwitchOn(fullscreen);
        ui.ToggleAutostart_SwitchOn(autostart);
        Assert.True(UiAnimationManager.ToggleFullscreen_Switch_is_on == wasFullscreen && fullscreen.GetBool("on") == wasFullscreen);
        Assert.True(UiAnimationManager.ToggleAutostart_is_on == wasAutostart && autostart.GetBool("on") == wasAutostart);
    }

    [Theory]
    [InlineData("IF_Date_Day", "12a3", "123")]
    [InlineData("IF_PhoneNumber", "12a345b678901234", "(123) 456-7890")]
    public void ValidatorsFormatTypedInput(string field, string typed, string text)
    {
        // The day field keeps digits only and does not cut them to two. The phone field keeps the
        // first ten digits and formats them.
        Start();
        var input = Find<TMP_InputField>(field);
        input.Type(typed);
        Assert.Equal(text, input.text);
    }

    [Fact]
    public void DropdownSampleShowsValuesOrAsksForSelection()
    {
        Start();
        var button = Find<Button>("bt_DropdownSample");
        // Clicked before either dropdown is set, the sample reports an error; after both are set
        // it prints their values.
        button.onClick.Invoke();
        Assert.Equal("Error: Please make a selection", Find<TMP_Text>("text").text);
        Find<TMP_Dropdown>("dropdownWithoutPlaceholder").value = 1;
        Find<TMP_Dropdown>("dropdownWithPlaceholder").value = 0;
        button.onClick.Invoke();
        Assert.Equal("Selected values:\n1 - 0", Find<TMP_Text>("text").text);
    }
}
