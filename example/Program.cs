// The start: does the engine's part. It sets Application's values, builds the scene, sends Awake and
// Start, then runs frames and takes one command a line from standard input (see README).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Set by the Application.quitting handler. The input loop checks it before reading each line,
    /// so a quit ends the session after the current command.
    /// </summary>
    static bool quit;

    public static void Main()
    {
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        // Relative paths, such as the calendar server folder, then resolve beside the executable.
        Directory.SetCurrentDirectory(folder);
        // Forward slashes match the "/userdata.json" that userDataPath appends.
        Application.dataPath = Path.Combine(folder, "Data").Replace('\\', '/');
        Application.productName = "App";
        Application.version = "1.0.0";
        Application.isEditor = false;
        Application.quitting += () => quit = true;

        Scene scene = Scene.Build();
        // Configure runs before Awake and Start, so the scripts already see the host's URLs there.
        Configure(scene);
        Engine.Send("Awake");
        Engine.Send("Start");
        Engine.Settle();
        Show("Canvas");

        string line;
        // Stops at a quit or at end of input; blank lines are skipped, and every other line is
        // echoed before it runs.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            Engine.Run(() => Execute(line.Trim()));
            Engine.Settle();
        }
    }

    // The host's settings: the addresses that the scripts fetch from.
    public static void Configure(Scene scene)
    {
        string server = Environment.GetEnvironmentVariable("SERVER_URL") ?? "http://127.0.0.1:8000";
        scene.Get<MainManager>().updateVersionUrl = Environment.GetEnvironmentVariable("UPDATE_VERSION_URL") ?? server + "/version.txt";
        scene.Get<MainManager>().updateArchiveUrl = Environment.GetEnvironmentVariable("UPDATE_ARCHIVE_URL") ?? server + "/Data.zip";
        scene.Get<VertretungsplanManager>().vertretungsplanUrl = Environment.GetEnvironmentVariable("VERTRETUNGSPLAN_URL") ?? server + "/fileadmin/Vertretungsplan/";
    }

    static void Execute(string line)
    {
        // Splits into at most three parts, so the value keeps its spaces: "type IF_Summary Test on
        // Friday" gives command type, name IF_Summary and value "Test on Friday".
        string[] parts = line.Split(new[] { ' ' }, 3);
        string command = parts[0];
        string name = parts.Length > 1 ? parts[1] : null;
        string value = parts.Length > 2 ? parts[2] : string.Empty;
        switch (command)
        {
            case "call": Call(name, value); break;
            case "type": Scene.Find<TMP_InputField>(name).Type(value); break;
            // Only the exact value on switches a toggle on; any other value, or none, switches it
            // off.
            case "toggle": Scene.Find<Toggle>(name).isOn = value == "on"; break;
            // int.Parse and float.Parse use the current culture, so a decimal must be written the
            // way that culture writes it; bad input throws.
            case "choose": Scene.Find<TMP_Dropdown>(name).value = int.Parse(value); break;
            case "slide": Scene.Find<Slider>(name).value = float.Parse(value); break;
            // Name and value are joined again, so a label with spaces matches: "click Substitution
            // plan" looks for that whole text.
            case "click": Click(parts.Length > 2 ? name + " " + value : name); break;
            case "hover":
                EventSystem.current.hovered.Clear();
                EventSystem.current.hovered.Add(Scene.Find(name));
                break;
            case "key":
                // Keys are joined by +, and each must be an exact, case-sensitive KeyCode name,
                // e.g. LeftControl+S; all are pressed together.
                Input.Press(name.Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k)).ToArray());
                break;
            case "show": Show(name ?? "Canvas"); break;
            default: Console.WriteLine("Commands: call, type, toggle, choose, slide, click, hover, key, show"); break;
        }
    }

    // What a button's persistent call does: a scene object's or a component's method, or a static one.
    static void Call(string target, string argument)
    {
        // The target needs a dot; the last one splits the type from the method, e.g.
        // MainManager.LoadSettings.
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        // Takes the first running behaviour whose class name equals typeName, else a scene object
        // of that name.
        object instance = (object)Engine.Behaviours().FirstOrDefault(b => b.GetType().Name == typeName) ?? Scene.Find(typeName);
        // Without an instance, the class is looked up among the app's and UnityEngine's types by
        // the part after the last dot; First throws when none matches.
        Type type = instance?.GetType() ?? typeof(MainManager).Assembly.GetTypes().Concat(typeof(Debug).Assembly.GetTypes())
            .First(t => t.Name == typeName.Split('.').Last());
        int count = argument.Length > 0 ? 1 : 0;
        // Among methods of that name with at least as many parameters as given arguments (0 or 1),
        // the one with the fewest extra parameters wins.
        MethodInfo method = type.GetMethods().Where(m => m.Name == methodName && m.GetParameters().Length >= count)
            .OrderBy(m => m.GetParameters().Length - count).First();
        // The first parameter gets the converted argument. With no argument it takes its default,
        // or a new instance of its type when it has none. Every later parameter takes its declared
        // default.
        object[] args = method.GetParameters().Select((p, i) => i > 0 || (count == 0 && p.HasDefaultValue) ? p.DefaultValue
            : count == 0 ? Activator.CreateInstance(p.ParameterType) : Convert(argument, p.ParameterType)).ToArray();
        object result = method.Invoke(method.IsStatic ? null : instance, args);
        // Void and Task results print nothing; any other result is printed after "= ".
        if (method.ReturnType != typeof(void) && !(result is System.Threading.Tasks.Task)) Console.WriteLine("= " + result);
    }

    /// <summary>
    /// GameObjects and components are looked up by object name and enums by member name. Other
    /// types go through ChangeType with the invariant culture, so "2.5" becomes 2.5 for a double.
    /// </summary>
    static object Convert(string argument, Type type)
    {
        if (type == typeof(GameObject)) return Scene.Find(argument);
        if (typeof(Component).IsAssignableFrom(type)) return Scene.Find(argument).GetComponent(type);
        if (type.IsEnum) return Enum.Parse(type, argument);
        if (type == typeof(object)) return argument;
        return System.Convert.ChangeType(argument, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    static void Click(string nameOrText)
    {
        // Picks the first button under any root whose object name, or whose first label's text,
        // equals the request.
        Button button = Engine.roots.SelectMany(r => r.GetComponentsInChildren<Button>())
            .FirstOrDefault(b => b.name == nameOrText || b.GetComponentInChildren<TMP_Text>()?.text == nameOrText);
        // A found button fires onClick only when it is both enabled and interactable; otherwise it
        // is reported as disabled.
        if (button == null) Console.WriteLine("No active button " + nameOrText);
        else if (button.enabled && button.interactable) button.onClick.Invoke();
        else Console.WriteLine(button.name + " is disabled");
    }

    // Prints the active objects under name with their texts and values.
    public static void Show(string name)
    {
        GameObject root = Scene.Find(name);
        // A missing object, or one inactive in the hierarchy, prints only a notice.
        if (root == null || !root.activeInHierarchy) Console.WriteLine(name + " is not shown");
        else Show(root, 0);
    }

    static void Show(GameObject go, int depth)
    {
        string line = new string(' ', depth * 2) + go.name;
        foreach (Component c in go.GetComponents<Component>())
        {
            // Each level indents two spaces, and newlines in texts are escaped, so every object
            // stays on one output line.
            if (c is TMP_Text t && t.text.Length > 0) line += " \"" + t.text.Replace("\n", "\\n") + "\"";
            if (c is TMP_InputField f) line += " [" + f.text + "]";
            if (c is Toggle g) line += g.isOn ? " (on)" : " (off)";
            if (c is Slider s) line += " = " + s.value;
            if (c is Animator a) foreach (var p in a.parameters) line += " " + p.Key + "=" + p.Value;
            // Prints the index and, when it is in range, the option text; an index of -1 prints
            // only the number.
            if (c is TMP_Dropdown d) line += " = " + d.value + (d.value >= 0 && d.value < d.options.Count ? " " + d.options[d.value].text : "");
            if ((c is Behaviour b && !b.enabled) || (c is Selectable s2 && !s2.interactable)) line += " (disabled)";
            // Images print their colour only when it differs from white.
            if (c is Image colored && !colored.color.Equals(Color.white)) line += " " + colored.color;
        }
        Console.WriteLine(line);
        // A child inactive in itself is skipped together with its whole subtree.
        foreach (Transform child in go.transform)
            if (child.gameObject.activeSelf) Show(child.gameObject, depth + 1);
    }
}
