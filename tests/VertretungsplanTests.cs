/*
 * Tests fetching and showing the substitution plan from a LocalServer. Open writes user data with
 * a class and permission, starts the scene and points the manager at the server; each test then
 * loads a plan and lets Engine.Settle run the pending frames. The shared Plan XML holds three
 * entries for two classes and two footer lines. With it the tests check filtering by class, the
 * placeholder for an empty teacher, cached versus forced reloads, connection failures, a server
 * that never answers, an explicit weekday and opening the plan in a browser.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using TMPro;
using UnityEngine;
using Xunit;

public class VertretungsplanTests : SceneTest
{
    /// <summary>
    /// Two entries belong to 7b and one to 8a; the 7b entry in lesson 4 has an empty teacher
    /// element.
    /// </summary>
    const string Plan = "<vp><kopf><titel>Montag</titel></kopf><haupt>"
        + "<a><k>7b</k><s>2</s><f>Ma</f><l>Schmidt</l><r>104</r><i>Vertretung</i></a>"
        + "<a><k>8a</k><s>3</s><f>De</f><l>Müller</l><r>110</r><i>Raum</i></a>"
        + "<a><k>7b</k><s>4</s><f>En</f><l></l><r>201</r><i>fällt aus</i></a>"
        + "</haupt><fuss><z>Wandertag</z><z>Aufsicht</z></fuss></vp>";

    /// <summary>
    /// Builds the file name the manager requests for tomorrow. Saturday and Sunday map to Monday;
    /// any other day takes the first two letters of its English name and turns them into the German
    /// short form. For example, Wednesday gives We, then Mi, so /pMi.xml, while Monday and Friday
    /// keep Mo and Fr.
    /// </summary>
    static string TomorrowsFile()
    {
        DayOfWeek day = DateTime.Today.AddDays(1).DayOfWeek;
        return "/p" + (day == DayOfWeek.Saturday || day == DayOfWeek.Sunday ? "Mo" : day.ToString().Substring(0, 2)
            .Replace("Tu", "Di").Replace("We", "Mi").Replace("Th", "Do")) + ".xml";
    }

    VertretungsplanManager Open(LocalServer server, string klasse)
    {
        WriteUserData(new { username = "Mia", klasse, language = 1, permissionState = 1 });
        Start();
        var plan = scene.Get<VertretungsplanManager>();
        // The URL is set after Start so the manager fetches from the local server instead of its
        // configured address.
        plan.vertretungsplanUrl = server.url;
        return plan;
    }

    /// <summary>
    /// Every text in the plan's scroll view, in hierarchy order, which the tests read as the
    /// rendered rows.
    /// </summary>
    static TMP_Text[] Rows() { return Scene.Find("ScrollView_Vertretungsplan").GetComponentsInChildren<TMP_Text>(); }

    [Fact]
    public void TomorrowsPlanListsTheStoredClass()
    {
        using (var server = new LocalServer())
        {
            server.files[TomorrowsFile()] = Plan;
            var plan = Open(server, "7b");
            plan.LoadVertretungsplan(false);
            Engine.Settle();

            Assert.True(Shown("vertretungsplanScreen"));
            Assert.False(Shown("mainMenuScreen"));
            Assert.False(Shown("txt_loading"));
            Assert.Equal("7b - Montag", plan.txt_VetretungsplanSpecification.text);
            // The 8a entry is filtered out, the empty teacher of the lesson-4 entry shows as ----,
            // and each footer line ends with a newline.
            Assert.Equal(new[] { "Änderungen", "7b", "2", "Ma", "Schmidt", "104", "Vertretung", "7b", "4", "En", "----", "201", "fällt aus",
                "Zusätzliche Informationen", "Wandertag\nAufsicht\n" }, Rows().Select(t => t.text));
            Assert.Equal(new[] { TomorrowsFile() }, server.requested);

            // A second load without forcing reuses the loaded plan and sends no request. Passing
            // true fetches again, and the view is rebuilt to the same 15 texts instead of adding
            // more.
            plan.LoadVertretungsplan(false);
            Engine.Settle();
            Assert.Single(server.requested);
            plan.LoadVertretungsplan(true);
            Engine.Settle();
            Assert.Equal(2, server.requested.Count);
            Assert.Equal(15, Rows().Length);
        }
    }

    [Fact]
    public void ClassWithoutEntryGetsNoChangesNotice()
    {
        using (var server = new LocalServer())
        {
            server.files[TomorrowsFile()] = Plan;
            Open(server, "9c").LoadVertretungsplan(false);
            Engine.Settle();
            // A class with no entries gets only the no-changes notice, and the footer is still
            // shown.
            Assert.Equal(new[] { "Keine Änderungen", "Zusätzliche Informationen", "Wandertag\nAufsicht\n" }, Rows().Select(t => t.text));
        }
    }

    [Fact]
    public void NoServerShowsConnectionError()
    {
        var server = new LocalServer();
        var plan = Open(server, "7b");
        // Disposing the server before loading leaves its port closed, so the load fails: the
        // connection error screen appears, the loading text hides and the loaded flag stays false.
        server.Dispose();
        plan.LoadVertretungsplan(false);
        Engine.Settle();
        Assert.True(Shown("connectionErrorScreen"));
        Assert.False(Shown("txt_loading"));
        Assert.False(VertretungsplanManager.vertretungsplanIsLoaded);
    }

    [Fact]
    public void SlowServerLeavesFramesRunning()
    {
        // takes the connection and never answers
        var slow = new TcpListener(IPAddress.Loopback, 0);
        // The listener never accepts or replies, so after settling the loading text must still be
        // showing while frames keep running.
        slow.Start();
        using (var server = new LocalServer())
        {
            var plan = Open(server, "7b");
            plan.vertretungsplanUrl = "http://127.0.0.1:" + ((IPEndPoint)slow.LocalEndpoint).Port + "/";
            plan.LoadVertretungsplan(false);
            Engine.Settle();
            Assert.True(Shown("txt_loading"));
            // Stopping the listener drops the pending connection, and the manager then shows the
            // connection error screen.
            slow.Stop();
            Engine.Settle();
            Assert.True(Shown("connectionErrorScreen"));
        }
    }

    [Fact]
    public void GivenWeekdayFetchesItsFile()
    {
        using (var server = new LocalServer())
        {
            server.files["/pDi.xml"] = Plan;
            var plan = Open(server, "7b");
            // The screen is activated by hand because SetVertretungsPlan is called directly rather
            // than through a load.
            plan.vertretungsplanScreen.SetActive(true);
            plan.SetVertretungsPlan(VertretungsplanManager.Wochentage.dienstag, "7b");
            Engine.Settle();
            // Dienstag maps to /pDi.xml. The heading still comes from the XML title, and no
            // DataVertretungsplan.xml copy is written into the test folder.
            Assert.Equal(new[] { "/pDi.xml" }, server.requested);
            Assert.Equal("7b - Montag", plan.txt_VetretungsplanSpecification.text);
            Assert.False(File.Exists(Path.Combine(folder, "DataVertretungsplan.xml")));
        }
    }

    [Fact]
    public void OpenInWebReachesProcessStart()
    {
        Start();
        // Mono on Linux has no handler for an address: the call gets as far as Process.Start.
        Exception e = Record.Exception(() => scene.Get<VertretungsplanManager>().OpenVertretungsplanInWeb());
        // Where a handler exists, the call returns without an exception and the test also passes.
        Assert.True(e == null || e is Win32Exception);
    }
}
