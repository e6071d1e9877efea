// Builds the scene in code, as the engine would load it: the managers with every field that the
// scripts read filled in (objects named after their fields), the layouts that the code looks up by
// name and the listeners that it relies on. The host and the tests share it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The constructor reads the layout table into parents and prefixes, then creates every manager and
/// fills their serialized fields. It then builds the extra layouts, wires the listeners and finally
/// hides the screens. Get only reaches this scene's managers, while the static Find searches every
/// root the engine holds.
/// </summary>
public class Scene
{
    /// <summary>
    /// Each type gets its own object, named after the type, under Managers. A field whose type is
    /// one of these receives that instance instead of a new object.
    /// </summary>
    static readonly Type[] managerTypes =
    {
        typeof(EventSystem), typeof(MainManager), typeof(AccountManager), typeof(LanguageManager), typeof(AppearanceManager),
        typeof(ExceptionHandler), typeof(SettingsManager), typeof(CalculationManager), typeof(PDFManager),
        typeof(VertretungsplanManager), typeof(CalendarManager), typeof(OberstufenManager), typeof(UiAnimationManager), typeof(DropdownSample)
    };

    // Where each manager's objects go, unless the layout below names a parent.
    static readonly Dictionary<Type, string> homes = new Dictionary<Type, string>
    {
        { typeof(AccountManager), "welcomeScreen" }, { typeof(SettingsManager), "settingsScreen" },
        { typeof(CalculationManager), "calculationScreen" }, { typeof(VertretungsplanManager), "vertretungsplanScreen" },
        { typeof(CalendarManager), "schoolcalendarScreen" }, { typeof(OberstufenManager), "oberstufenBeraterScreen" },
        { typeof(DropdownSample), "Samples" }
    };

    // Parent: children; a name ending in * stands for every field that begins with it.
    static readonly string[] layout =
    {
        "mainMenuScreen: bt_calculator bt_vertretungsplan bt_schoolcalendar txt_username txt_permission",
        "datetimeSubScreenScreen: txt_datetime",
        "autoUpdateScreen: txt_updateState",
        "errorScreen: txt_infoTitle txt_infoMessage txt_exceptionMessage",
        "Canvas: connectionErrorScreen",
        "schoolcalendarScreen: calendar_*",
        "calendar_EventInformationScreen: InformationContent backGroundColor",
        "InformationContent: titleColor txt_Summary Group_Description Group_Created txt_DateTime Group_DiscordLink toggle_EventIsDone confirmationScreen",
        "Group_Description: txt_Description",
        "Group_Created: txt_Creator txt_Created",
        "calendar_NewEventScreen: eventModifificationScreenContent",
        "eventModifificationScreenContent: IF_Summary IF_Description IF_Date_* IF_Time_* IF_DiscordLink_* toggle_HasTime toggle_UseCustomTitle toggle_LinkDiscord CalendarManager.txt_Error txt_btSaveCreateEvent txt_title",
        "calendar_EventSubjectScreen: eventModifificationScreenSubjectContent",
        "calendar_EventTypeScreen: eventModifificationScreenTypeContent",
        "settingsScreen: subScreen0 subScreen1 subScreen2 subScreen3",
        "subScreen0: bt_light bt_dark SettingsManager.bt_deutsch SettingsManager.bt_english switch_Fullscreen switch_Autostart",
        "subScreen1: IF_Username IF_Username_Placeholder txt_username_description",
        "subScreen3: IF_Password IF_Klasse IF_Klasse_Placeholder txt_permissions_* image_Basic image_School image_Class Image_btSavePerms",
        "calculationScreen: mainScreen dreieckScreen kreisScreen unitConverterScreen calculatorScreen",
        "dreieckScreen: IF_Dreieck_* toggleDreieck_* toggleGroupDreieck_Hypothenuse",
        "kreisScreen: IF_Kreis_*",
        "unitConverterScreen: drop_Ein* IF_Einheiten_* txt_digits slider_digits",
        "calculatorScreen: IF_CalculatorInput txt_CalculatorResult txt_CalculatorMode",
        "Prefabs: field_Änderungen txt_vertretungsplan_subtitle txt_vertretungsplan_informationen txt_vertretungsplan_keineänderungen scrollviewLayoutGroupPrefab_vertretungsplan verticalLayoutGroup horizontalLayout eventElement txt_Date",
        "field_Änderungen: txt_Klasse txt_Stunde txt_Fach txt_Lehrer txt_Raum txt_Info",
        "eventElement: Summary Description",
    };

    // Two fields that name the same screen.
    static readonly Dictionary<string, string> aliases = new Dictionary<string, string>
    {
        { "InformationScreen", "calendar_EventInformationScreen" }, { "eventModifificationScreen", "calendar_NewEventScreen" }
    };

    /// <summary>
    /// Maps a name to the object first made for it without a forced parent. An object made under a
    /// forced parent is stored only when its name is new, so the map keeps the shared copy.
    /// </summary>
    readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    readonly Dictionary<Type, Component> managers = new Dictionary<Type, Component>();
    /// <summary>
    /// Maps a child name, with any trailing * removed, to its parent's name; a later layout line
    /// for the same child overrides an earlier one.
    /// </summary>
    readonly Dictionary<string, string> parents = new Dictionary<string, string>();
    /// <summary>
    /// Name beginnings from starred entries, kept in layout order, which is the order Parent tries
    /// them.
    /// </summary>
    readonly List<string> prefixes = new List<string>();

    public static Scene Build()
    {
        Engine.Clear();
        return new Scene();
    }

    Scene()
    {
        // For example, "kreisScreen: IF_Kreis_*" sets parents["IF_Kreis_"] to kreisScreen and adds
        // IF_Kreis_ to prefixes, so any field beginning IF_Kreis_ hangs under kreisScreen.
        foreach (string line in layout)
        {
            string[] parts = line.Split(':');
            foreach (string child in parts[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                parents[child.TrimEnd('*')] = parts[0];
                if (child.EndsWith("*")) prefixes.Add(child.TrimEnd('*'));
            }
        }
        Object("Canvas", null);
        // Prefabs is an inactive root, so templates under it stay out of the active tree while
        // Find, which includes inactive objects, still reaches them.
        Object("Prefabs", null).SetActive(false);
        var managerObject = new GameObject("Managers");
        foreach (Type type in managerTypes) managers[type] = new GameObject(type.Name).AddComponent(type);
        foreach (Component manager in managers.Values) manager.transform.SetParent(managerObject.transform);
        // Fields are filled only after every manager exists, so links between managers work
        // whatever the order of managerTypes.
        foreach (Component manager in managers.Values) FillFields(manager);

        var settings = Get<SettingsManager>();
        // The four sub-screens are fetched or made by name in index order, so entry i is the
        // object named subScreen plus i.
        settings.subScreens = Enumerable.Range(0, 4).Select(i => Object("subScreen" + i, "settingsScreen")).ToArray();
        settings.colorSelected = new Color(0.2f, 0.6f, 1f);
        // With no forced parent, Object returns the stored object of that name if there is one,
        // and that object gets the Animator.
        foreach (string name in new[] { "switch_Fullscreen", "switch_Autostart", "bt_calculator", "bt_vertretungsplan", "bt_schoolcalendar", "IF_CalculatorInput" })
            Object(name, null).AddComponent<Animator>();

        // Each Button field of OberstufenManager gets its own child img with an Image; passing the
        // button as parent stops Object from reusing the first img. Only bt_musik and bt_kunst
        // start with that Image enabled.
        foreach (var field in typeof(OberstufenManager).GetFields().Where(f => f.FieldType == typeof(Button)))
            Object("img", null, ((Button)field.GetValue(Get<OberstufenManager>())).gameObject).AddComponent<Image>().enabled = field.Name == "bt_musik" || field.Name == "bt_kunst";

        // Layouts and Listeners run before the screens are hidden, so a Find there picks the
        // objects just built.
        Layouts();
        Listeners();
        // Screens, pop-ups and loading marks start hidden, as the scene file keeps them.
        foreach (GameObject go in objects.Values)
            if (go.name.EndsWith("Screen") || go.name.StartsWith("screen_") || go.name.Contains("_Loading") || go.name == "txt_loading")
                go.SetActive(false);
    }

    /// <summary>
    /// Only types listed in managerTypes resolve; any other throws KeyNotFoundException.
    /// </summary>
    public T Get<T>() where T : Component { return (T)managers[typeof(T)]; }

    // The object of that name, the active ones first.
    public static GameObject Find(string name)
    {
        // Searches all roots, inactive objects included. Among several matches the first active
        // one wins, else the first found; with no match the result is null.
        var all = Engine.roots.ToList().SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject).Where(o => o.name == name);
        return all.FirstOrDefault(o => o.activeInHierarchy) ?? all.FirstOrDefault();
    }

    /// <summary>
    /// The name must exist, since GetComponent is called on the result.
    /// </summary>
    public static T Find<T>(string name) { return Find(name).GetComponent<T>(); }

    /// <summary>
    /// Parents are made on demand and recursively. Object("txt_Description", home) walks
    /// Group_Description, InformationContent, calendar_EventInformationScreen (via prefix
    /// calendar_) and schoolcalendarScreen up to Canvas, which exists already, so the whole chain
    /// appears from one call.
    /// </summary>
    GameObject Object(string name, string parentName, GameObject parent = null)
    {
        if (aliases.TryGetValue(name, out string alias)) name = alias;
        // Aliases are resolved first, so both names reach one object. An existing object is reused
        // when no parent is forced or when it already sits under that parent.
        if (objects.TryGetValue(name, out GameObject existing) && (parent == null || existing.transform.parent == parent.transform)) return existing;
        parentName = Parent(name, parentName);
        var created = new GameObject(name);
        if (parent == null && parentName != null) parent = Object(parentName, "Canvas");
        if (parent != null) created.transform.SetParent(parent.transform);
        if (parent == null || !objects.ContainsKey(name)) objects[name] = created;
        return created;
    }

    // Screens are shared by name; other objects belong to the manager whose field names them.
    void FillFields(Component manager)
    {
        // Objects of a manager without an entry in homes go under Canvas.
        string home = homes.TryGetValue(manager.GetType(), out string h) ? h : "Canvas";
        foreach (FieldInfo field in manager.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            // Only public fields and those marked [SerializeField] are filled.
            if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
            Type type = field.FieldType;
            // A Sprite field gets an empty sprite named after the field, then reaches the type
            // check, which skips it.
            if (type == typeof(Sprite)) field.SetValue(manager, new Sprite { name = field.Name });
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) continue;
            if (managers.TryGetValue(type, out Component linked))
            {
                field.SetValue(manager, linked);
                continue;
            }
            // Screen fields and alias names are shared. A case-insensitive match with an existing
            // name reuses that spelling, so fields that differ only in case get one object.
            bool shared = field.Name.EndsWith("Screen", StringComparison.OrdinalIgnoreCase) || aliases.ContainsKey(field.Name);
            string name = shared ? objects.Keys.FirstOrDefault(k => string.Equals(k, field.Name, StringComparison.OrdinalIgnoreCase)) ?? field.Name : field.Name;
            // Other fields get a forced parent: first the layout entry for ManagerType.field
            // (CalendarManager.txt_Error goes to eventModifificationScreenContent), then the entry
            // for the plain name, then home. Managers share such an object only when their fields
            // land under the same parent.
            GameObject go = shared ? Object(name, home) : Object(name, home, Object(Parent(manager.GetType().Name + "." + name, Parent(name, home)), "Canvas"));
            // A component already on the object is reused; otherwise Add attaches one.
            field.SetValue(manager, type == typeof(GameObject) ? go : go.GetComponent(type) ?? Add(go, type));
        }
    }

    string Parent(string name, string home)
    {
        // Tries the exact name, then the first matching prefix, then home. For example,
        // drop_Einheit_links has no key of its own but starts with drop_Ein, so it goes to
        // unitConverterScreen.
        return parents.TryGetValue(name, out string p) ? p : prefixes.Where(name.StartsWith).Select(x => parents[x]).FirstOrDefault() ?? home;
    }

    static Component Add(GameObject go, Type type)
    {
        // Every Selectable except TMP_InputField gets an Image on the same object before the
        // component itself.
        if (typeof(Selectable).IsAssignableFrom(type) && type != typeof(TMP_InputField)) go.AddComponent<Image>();
        Component component = go.AddComponent(type);
        // Buttons get a child Text label holding their name without bt_ (bt_calculator shows
        // calculator), which the click command can match; eventElement stays unlabelled.
        if (type == typeof(Button) && go.name != "eventElement") AddLabel(go, go.name.Replace("bt_", ""));
        // A ScrollRect gets a child Content with a VerticalLayoutGroup and uses that child's
        // RectTransform as its content.
        if (type == typeof(ScrollRect)) ((ScrollRect)component).content = AddLabel(go, null, typeof(VerticalLayoutGroup)).GetComponent<RectTransform>();
        return component;
    }

    static GameObject AddLabel(GameObject parent, string text, Type type = null)
    {
        // Without a type it makes a TextMeshProUGUI named Text; with a type, an object named
        // Content holding that component.
        var child = new GameObject(type == null ? "Text" : "Content", type ?? typeof(TextMeshProUGUI));
        child.transform.SetParent(parent.transform);
        if (text != null) child.GetComponent<TextMeshProUGUI>().text = text;
        return child;
    }

    void Layouts()
    {
        // The text objects of the row and event templates, which the layout places under
        // field_Änderungen and eventElement inside Prefabs.
        foreach (string name in new[] { "txt_Klasse", "txt_Stunde", "txt_Fach", "txt_Lehrer", "txt_Raum", "txt_Info", "Summary", "Description" })
            Object(name, null).AddComponent<TextMeshProUGUI>();
        Object("InformationContent", null).AddComponent<VerticalLayoutGroup>();
        Get<VertretungsplanManager>().txt_vertretungsplan_keineänderungen.text = "Keine Änderungen";
        Get<CalculationManager>().txt_CalculatorMode.text = "DEG";
        Get<CalculationManager>().toggleDreieck_Hyp_c.isOn = true;

        var account = Get<AccountManager>();
        // The welcome screen's continue button calls SaveWelcomeUsername directly.
        Button weiter = Add(Object("bt_weiter", "welcomeScreen"), typeof(Button)) as Button;
        weiter.onClick.AddListener(account.SaveWelcomeUsername);

        var main = Get<MainManager>();
        var language = Get<LanguageManager>();
        // The labels of the three menu buttons, paired by index with the German and English arrays
        // below.
        language.texts = new[] { main.bt_calculator, main.bt_vertretungsplan, main.bt_schoolcalendar }.Select(b => b.GetComponentInChildren<TextMeshProUGUI>()).ToArray();
        language.deutsch = new[] { "Rechner", "Vertretungsplan", "Schulkalender" };
        language.english = new[] { "Calculator", "Substitution plan", "School calendar" };

        var appearance = Get<AppearanceManager>();
        // An Image added to each of the five main screens serves as its background.
        appearance.backgrounds = new[] { main.mainMenuScreen, main.settingsScreen, main.calculationScreen, main.vertretungsplanScreen, main.schoolcalendarScreen }
            .Select(s => s.AddComponent<Image>()).ToArray();
        appearance.texts = new[] { main.txt_username, main.txt_datetime, main.txt_permission };

        var calendar = Get<CalendarManager>();
        var colors = new[] { new Color(0.2f, 0.7f, 0.3f), new Color(0.9f, 0.2f, 0.2f), new Color(0.6f, 0.6f, 0.6f), new Color(0.95f, 0.8f, 0.2f), new Color(0.6f, 0.3f, 0.8f), new Color(0.2f, 0.4f, 0.9f) };
        string[] kinds = { "Hausaufgabe", "Test", "Erinnerung", "Information", "Videokonferenz", "Specific" };
        for (int i = 0; i < kinds.Length; i++)
        {
            Color c = colors[i];
            // CalendarManager must have public fields named color and light followed by each kind,
            // since GetField looks them up by name.
            typeof(CalendarManager).GetField("color" + kinds[i]).SetValue(calendar, c);
            // Each light colour lies halfway between its colour and white: (0.2, 0.7, 0.3) gives
            // (0.6, 0.85, 0.65).
            typeof(CalendarManager).GetField("light" + kinds[i]).SetValue(calendar, new Color((c.r + 1) / 2, (c.g + 1) / 2, (c.b + 1) / 2));
        }
        // The date, time and Discord link fields accept digits only.
        foreach (TMP_InputField field in new[] { calendar.IF_Date_Day, calendar.IF_Date_Month, calendar.IF_Date_Year, calendar.IF_Time_HourFrom, calendar.IF_Time_MinuteFrom,
            calendar.IF_Time_HourTo, calendar.IF_Time_MinuteTo, calendar.IF_DiscordLink_Channel, calendar.IF_DiscordLink_Message })
            field.inputValidator = new TMP_DigitValidator();

        Object("IF_PhoneNumber", "Samples").AddComponent<TMP_InputField>().inputValidator = new TMP_PhoneNumberValidator();
        var sample = Get<DropdownSample>();
        foreach (string name in new[] { "dropdownWithoutPlaceholder", "dropdownWithPlaceholder" })
            Find<TMP_Dropdown>(name).AddOptions(new List<TMP_Dropdown.OptionData> { new TMP_Dropdown.OptionData { text = "A" }, new TMP_Dropdown.OptionData { text = "B" } });
        // -1 leaves the placeholder dropdown with no option chosen, which Show prints as "= -1".
        Find<TMP_Dropdown>("dropdownWithPlaceholder").value = -1;
        Add(Object("bt_DropdownSample", "Samples"), typeof(Button)).GetComponent<Button>().onClick.AddListener(sample.OnButtonClick);

        // The subject and type pickers: a button for each name.
        foreach (string subject in Names("EventSubjects"))
            Add(Object(subject, null, Object("eventModifificationScreenSubjectContent", null)), typeof(Button)).GetComponent<Button>().onClick.AddListener(() => calendar.SelectSubject(subject));
        // Each foreach iteration gives the lambda its own variable, so every button passes its own
        // name.
        foreach (string type in Names("EventTypes"))
            Add(Object(type, null, Object("eventModifificationScreenTypeContent", null)), typeof(Button)).GetComponent<Button>().onClick.AddListener(() => calendar.SelectType(type));
    }

    static IEnumerable<string> Names(string nestedEnum)
    {
        // Returns the names of a non-public enum nested in CalendarManager, without the first
        // declared name.
        return Enum.GetNames(typeof(CalendarManager).GetNestedType(nestedEnum, BindingFlags.NonPublic)).Skip(1);
    }

    // The value-changed and click listeners that the scripts rely on.
    void Listeners()
    {
        var calc = Get<CalculationManager>();
        calc.drop_Einheiten_Kategorien.onValueChanged.AddListener(calc.switchUnitTypeCategory);
        calc.drop_Einheit_links.onValueChanged.AddListener(v => { calc.setFrom_Number(v); calc.SwitchUnit(); });
        calc.drop_Einheit_rechts.onValueChanged.AddListener(v => { calc.setTo_Number(v); calc.SwitchUnit(); });
        // true marks the left field and false the right.
        calc.IF_Einheiten_links.onValueChanged.AddListener(s => calc.IF_OnValueChanged(true));
        calc.IF_Einheiten_rechts.onValueChanged.AddListener(s => calc.IF_OnValueChanged(false));
        calc.slider_digits.onValueChanged.AddListener(calc.SliderDigits_OnValueChanged);
        calc.IF_CalculatorInput.onValueChanged.AddListener(calc.CalculatorInput_OnValueChanged);
        foreach (Toggle toggle in new[] { calc.toggleDreieck_Hyp_a, calc.toggleDreieck_Hyp_b, calc.toggleDreieck_Hyp_c })
        {
            // In one group, switching one hypotenuse toggle on turns the others off. Layouts
            // switched c on before these listeners existed, so that starting value fires none of
            // them.
            toggle.group = calc.toggleGroupDreieck_Hypothenuse;
            toggle.onValueChanged.AddListener(on => calc.DreieckToggleHypothenuse_OnValueChanged());
        }
        // The angle fields pass a, b or c for alpha, beta and gamma.
        calc.IF_Dreieck_Alpha.onValueChanged.AddListener(s => calc.DreieckWinkelInput_OnValueChanged("a"));
        calc.IF_Dreieck_Beta.onValueChanged.AddListener(s => calc.DreieckWinkelInput_OnValueChanged("b"));
        calc.IF_Dreieck_Gamma.onValueChanged.AddListener(s => calc.DreieckWinkelInput_OnValueChanged("c"));

        var calendar = Get<CalendarManager>();
        calendar.toggle_UseCustomTitle.onValueChanged.AddListener(calendar.SetCustomSummary);

        var settings = Get<SettingsManager>();
        var appearance = Get<AppearanceManager>();
        // SetAppearance, which reads userData.appearance, runs only after SetAppearanceMode.
        settings.bt_light.onClick.AddListener(() => { settings.SetAppearanceMode(0); appearance.SetAppearance(); });
        settings.bt_dark.onClick.AddListener(() => { settings.SetAppearanceMode(1); appearance.SetAppearance(); });
        settings.bt_deutsch.onClick.AddListener(() => settings.SetLanguage(0));
        settings.bt_english.onClick.AddListener(() => settings.SetLanguage(1));
    }
}
