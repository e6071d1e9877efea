/*
 * Stand-in for the Unity engine: Application, Screen, Input, Debug, the value types and the
 * inspector attributes that the scripts use.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum KeyCode
    {
        Return, Delete, C, V, LeftControl
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static string dataPath { get; set; }
        public static string productName { get; set; }
        public static string version { get; set; }
        public static bool isEditor { get; set; }

        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        /// <summary>
        /// Unity exits the player; this only raises quitting, and the process keeps running.
        /// </summary>
        public static void Quit() { quitting?.Invoke(); }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
            try { Process.Start("xdg-open", "\"" + url + "\""); }
            catch (Exception e) { Debug.Log("OpenURL: " + e.Message); }
        }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? condition : type + ": " + condition);
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Unity passes a stack trace with plain log messages too; this stub passes an empty one.
        /// </summary>
        public static void Log(object message) { Application.Log(message?.ToString(), string.Empty, LogType.Log); }
        public static void LogError(object message) { Application.Log(message?.ToString(), Environment.StackTrace, LogType.Error); }
        public static void LogException(Exception exception) { Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception); }
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    // Keys are held and pressed for one frame, as the host hands them on.
    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) { return pressed.Contains(key); }
        /// <summary>
        /// Unlike Unity, GetKeyDown answers as GetKey: a key counts as pressed, and as held, only
        /// during the one frame the host presses it in.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }

        public static void Press(params KeyCode[] keys) { pressed.UnionWith(keys); }
        internal static void EndFrame() { pressed.Clear(); }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }

        public override string ToString() { return $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})"; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SerializeField : Attribute { }
}

namespace UnityEngine.Windows
{
    // Unity's namespace of Windows helpers; the scripts only name it.
    public static class CrashReporting { }
}
