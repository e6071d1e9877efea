/*
 * Provides the shared base for the scene tests and a small HTTP server. Each test instance gets a
 * fresh data folder and resets static state, then builds the scene on demand through Start.
 * Helpers write user data and look up scene objects by name. Tests run one at a time because they
 * share the current directory and static fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the scene as the host does, in a data folder of its own.
public abstract class SceneTest
{
    protected readonly string folder;
    protected Scene scene;

    protected SceneTest()
    {
        // A new GUID folder per instance keeps one test's user data and credentials away from the
        // next.
        folder = Path.Combine(Path.GetTempPath(), "app-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(folder, "Data"));
        Directory.SetCurrentDirectory(folder);
        Application.dataPath = folder + "/Data";
        Application.productName = "App";
        Application.version = "1.0.0";
        Application.isEditor = true;
        // These statics outlive a test instance, so each is reset; otherwise events or the last
        // refresh time of an earlier test would carry into this one.
        AppearanceManager.selectedAppearanceMode = AccountManager.AppearanceMode.light;
        VertretungsplanManager.vertretungsplanIsLoaded = false;
        CalendarManager.lastRefresh = default;
        CalendarManager.currentEvents = null;
    }

    protected void WriteUserData(object values)
    {
        File.WriteAllText(AccountManager.userDataPath(), JsonConvert.SerializeObject(values));
    }

    protected Scene Start()
    {
        scene = Scene.Build();
        Program.Configure(scene);
        // Every Awake runs before any Start, as in Unity, and then Settle lets pending work
        // finish.
        Engine.Send("Awake");
        Engine.Send("Start");
        Engine.Settle();
        return scene;
    }

    protected static T Find<T>(string name) { return Scene.Find<T>(name); }
    protected static bool Shown(string name) { return Scene.Find(name).activeInHierarchy; }
}

// A server on 127.0.0.1 that answers from a table of paths and notes what was asked.
public sealed class LocalServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    public readonly Dictionary<string, string> files = new Dictionary<string, string>();
    public readonly List<string> requested = new List<string>();
    public readonly string url;

    public LocalServer()
    {
        // The upper bound of Next is exclusive, so ports run from 20000 to 59999.
        int port = new Random().Next(20000, 60000);
        url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(url);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            // Closing the listener makes GetContext throw, which ends this background thread.
            try { context = listener.GetContext(); } catch { return; }
            string path = context.Request.Url.AbsolutePath;
            // Locked because tests read this list on their own thread while this thread writes it.
            lock (requested) requested.Add(path);
            if (files.TryGetValue(path, out string body))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            else context.Response.StatusCode = 404;
            context.Response.Close();
        }
    }

    public void Dispose() { listener.Close(); }
}
