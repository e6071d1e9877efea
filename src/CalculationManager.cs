/*
 * Drives a Unity calculator app with four screens: a right-triangle solver, a circle solver, a
 * unit converter and a free-form expression calculator. The solvers read every input field through
 * GetValue, pass the values to Dreieck or Kreis, and write every result back with SetText;
 * MarkGivenValues keeps track of which fields the user filled. The converter keeps unrounded
 * values for both sides and shows them rounded to the slider's digit count, converting in
 * whichever direction the selected field implies. The calculator evaluates the input on every
 * edit, auto-closes brackets and function calls, and shares the Ans and clipboard values through
 * static members of Calculator. The static errorInIF flag is reset before each evaluation and
 * checked afterwards to decide whether the error text is shown.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CalculationManager : MonoBehaviour
{
    [Header("Screens")]
    public GameObject dreieckScreen;
    public GameObject kreisScreen;
    public GameObject unitConverterScreen;
    public GameObject calculatorScreen;
    public GameObject mainScreen;

    [Header("Dreieck")]
    public TMP_InputField IF_Dreieck_Seite_a;
    public TMP_InputField IF_Dreieck_Seite_b;
    public TMP_InputField IF_Dreieck_Seite_c;
    public TMP_InputField IF_Dreieck_Alpha;
    public TMP_InputField IF_Dreieck_Beta;
    public TMP_InputField IF_Dreieck_Gamma;
    public TMP_InputField IF_Dreieck_Höhe;
    public TMP_InputField IF_Dreieck_Umfang;
    public TMP_InputField IF_Dreieck_Flaeche;
    public TMP_InputField IF_Dreieck_HypAbs_q;
    public TMP_InputField IF_Dreieck_HypAbs_p;

    public Toggle toggleDreieck_Hyp_a;
    public Toggle toggleDreieck_Hyp_b;
    public Toggle toggleDreieck_Hyp_c;
    public ToggleGroup toggleGroupDreieck_Hypothenuse;

    [Header("Kreis")]
    public TMP_InputField IF_Kreis_Radius;
    public TMP_InputField IF_Kreis_Durchmesser;
    public TMP_InputField IF_Kreis_Umfang;
    public TMP_InputField IF_Kreis_Flaecheninhalt;
    public TMP_InputField IF_Kreis_Kreisbogen;
    public TMP_InputField IF_Kreis_Kreisausschnitt;
    public TMP_InputField IF_Kreis_Zentriwinkel;
    public TMP_InputField IF_Kreis_Bogenmaß;

    [Header("Umrechner")]
    public TMP_Dropdown drop_Einheiten_Kategorien;
    public TMP_Dropdown drop_Einheit_links;
    public TMP_Dropdown drop_Einheit_rechts;
    public TMP_InputField IF_Einheiten_links;
    public TMP_InputField IF_Einheiten_rechts;
    public TextMeshProUGUI txt_digits;
    public Slider slider_digits;
    /// <summary>
    /// Number of decimal places used by Math.Round when converter values are displayed; set from
    /// the slider, which should stay within the 0 to 15 range that Math.Round accepts.
    /// </summary>
    public int digits;
    private UnitConverter.UnitCategories current_unit_type_category;
    private UnitConverter.Weg current_weg_unity;
    /// <summary>
    /// Unit indexes for the left (from) and right (to) dropdowns, set through setFrom_Number and
    /// setTo_Number and cast to the category's unit enum in ConvertUnits.
    /// </summary>
    private int valueFrom;
    private int valueTo;
    /// <summary>
    /// Static and shared by all screens: reset to false before an evaluation and read afterwards,
    /// so anything that sets it during GetValue makes SetText and the converter show errorText
    /// instead of a number.
    /// </summary>
    public static bool errorInIF;

    private string errorText = "Error";
    /// <summary>
    /// Unrounded converter values for each side; display text is only ever derived from these, so
    /// changing the digit count or swapping sides loses no precision.
    /// </summary>
    private double unitConverterResultLinks;
    private double unitConverterResultRechts;

    [Header("Calculator")]
    public TMP_InputField IF_CalculatorInput;
    public TextMeshProUGUI txt_CalculatorResult;
    public TextMeshProUGUI txt_CalculatorMode;

    public EventSystem eventSystem;

    static public string hexParamater1 = "#0033ff33";
    static public string hexParamater2 = "#ff000033";

    /// <summary>
    /// Reused buffer for the UI raycast in Update, so no new list is allocated each frame.
    /// </summary>
    List<RaycastResult> gameobjectsHit = new List<RaycastResult>();


    private void Start()
    {
        // set all Screens in correct state
        mainScreen.SetActive(true);
        // Only the main screen starts active; the other screens are switched on elsewhere.
        dreieckScreen.SetActive(false);
        kreisScreen.SetActive(false);
        unitConverterScreen.SetActive(false);
        calculatorScreen.SetActive(false);

        // reset Unit Converter 
        SetupUnitConverterScreen();
    }

    /// <summary>
    /// Fields that held user input at the first solve since the last clear or screen change;
    /// MarkGivenValues uses them to tell inputs from computed outputs.
    /// </summary>
    List<TMP_InputField> givenValues = new List<TMP_InputField>();
    string lastCalculation;

    /// <summary>
    /// While Left Control is held, acts on every input field under the mouse pointer: C copies its
    /// text into the shared clipboard, V pastes into it and Delete empties it, the last two only
    /// for interactable, writable fields.
    /// </summary>
    private void Update()
    {
        if (Input.GetKey(KeyCode.LeftControl))
        {
            EventSystem.current.RaycastAll(new PointerEventData(eventSystem)
            { position = Input.mousePosition }, gameobjectsHit);
            // No UI element under the pointer, so nothing to copy into or paste from this frame.
            if(gameobjectsHit.Count < 1)
            {
                return;
            }
            foreach (var obj in gameobjectsHit)
            {
                TMP_InputField inputField;
                // Skips hit objects that are not input fields, such as labels or buttons over
                // them.
                if (!obj.gameObject.TryGetComponent(out inputField)) continue;
                if (Input.GetKeyDown(KeyCode.C))
                {
                    Calculator.zwischenablage = new Result(inputField.text);
                }
                else if (Input.GetKeyDown(KeyCode.V) && inputField.interactable && !inputField.readOnly)
                {
                    inputField.text = Calculator.zwischenablage.s;
                }
                else if (Input.GetKeyDown(KeyCode.Delete) && inputField.interactable && !inputField.readOnly)
                {
                    inputField.text = string.Empty;
                }
            }
        }
    }

    //-------------- DREIECK --------------

    public void CalculateAndShowDreieck()
    {
        // Runs before reading values, so on a repeated solve the outputs of the previous solve are
        // emptied and only the original inputs are passed on.
        MarkGivenValues("Dreieck", DreieckInputs());
        errorInIF = false;
        Dreieck d = new Dreieck()
        {
            a = GetValue(IF_Dreieck_Seite_a).f,
            b = GetValue(IF_Dreieck_Seite_b).f,
            c = GetValue(IF_Dreieck_Seite_c).f,
            alpha = GetValue(IF_Dreieck_Alpha).f,
            beta = GetValue(IF_Dreieck_Beta).f,
            gamma = GetValue(IF_Dreieck_Gamma).f,
            p = GetValue(IF_Dreieck_HypAbs_p).f,
            q = GetValue(IF_Dreieck_HypAbs_q).f
        };
        // Sets the hypotenuse from whichever toggle is on; if none is on, Hypotenuse keeps its
        // default.
        if (toggleDreieck_Hyp_a.isOn) d.Hypotenuse = Dreieck.HypotenusenSeite.a;
        else if (toggleDreieck_Hyp_b.isOn) d.Hypotenuse = Dreieck.HypotenusenSeite.b;
        else if (toggleDreieck_Hyp_c.isOn) d.Hypotenuse = Dreieck.HypotenusenSeite.c;
        // Area, height and perimeter are never read here; they are only written from the solved
        // triangle.
        Dreieck dreieck = d.CalculateRectangulareTriangle(d);
        // All outputs are written back, including the inputs, so a solver error replaces every
        // field with errorText.
        SetText(IF_Dreieck_Seite_a, dreieck.a);
        SetText(IF_Dreieck_Seite_b, dreieck.b);
        SetText(IF_Dreieck_Seite_c, dreieck.c);
        SetText(IF_Dreieck_Alpha, dreieck.alpha);
        SetText(IF_Dreieck_Beta, dreieck.beta);
        SetText(IF_Dreieck_Gamma, dreieck.gamma);
        SetText(IF_Dreieck_Flaeche, dreieck.A);
        SetText(IF_Dreieck_Höhe, dreieck.h);
        SetText(IF_Dreieck_Umfang, dreieck.u);
        SetText(IF_Dreieck_HypAbs_p, dreieck.p);
        SetText(IF_Dreieck_HypAbs_q, dreieck.q);
    }

    public void ClearDreieck()
    {
        ClearIF(DreieckInputs());
    }

    public void DreieckToggleHypothenuse_OnValueChanged()
    {
        // The hypotenuse side is chosen from the last character of the active toggle's object
        // name, so the toggles must be named ending in a, b or c.
        if (toggleGroupDreieck_Hypothenuse.GetFirstActiveToggle().gameObject.name.EndsWith("a"))
        {
            // The right angle lies opposite the hypotenuse, so that angle is forced to 90 and any
            // other angle still showing 90 is emptied, leaving one right angle at most.
            IF_Dreieck_Alpha.text = "90";
            if (IF_Dreieck_Beta.text == "90") IF_Dreieck_Beta.text = string.Empty;
            if (IF_Dreieck_Gamma.text == "90") IF_Dreieck_Gamma.text = string.Empty;
        }
        else if (toggleGroupDreieck_Hypothenuse.GetFirstActiveToggle().gameObject.name.EndsWith("b"))
        {
            IF_Dreieck_Beta.text = "90";
            if (IF_Dreieck_Alpha.text == "90") IF_Dreieck_Alpha.text = string.Empty;
            if (IF_Dreieck_Gamma.text == "90") IF_Dreieck_Gamma.text = string.Empty;
        }
        else if (toggleGroupDreieck_Hypothenuse.GetFirstActiveToggle().gameObject.name.EndsWith("c"))
        {
            IF_Dreieck_Gamma.text = "90";
            if (IF_Dreieck_Alpha.text == "90") IF_Dreieck_Alpha.text = string.Empty;
            if (IF_Dreieck_Beta.text == "90") IF_Dreieck_Beta.text = string.Empty;
        }
    }

    /// <summary>
    /// Expects "a", "b" or "c"; typing exactly 90 into an angle field selects the matching
    /// hypotenuse toggle, and the toggle group then turns the others off.
    /// </summary>
    public void DreieckWinkelInput_OnValueChanged(string winkel)
    {
        if(winkel == "a" && IF_Dreieck_Alpha.text == "90")
        {
            toggleDreieck_Hyp_a.isOn=true;
        }

        if (winkel == "b" && IF_Dreieck_Beta.text == "90")
        {
            toggleDreieck_Hyp_b.isOn = true;
        }

        if (winkel == "c" && IF_Dreieck_Gamma.text == "90")
        {
            toggleDreieck_Hyp_c.isOn = true;
        }
    }

    //-------------- KREIS --------------

    public void CalculateAndShowKreis()
    {
        // Same given-value handling as the triangle: on a repeated solve only the fields filled
        // first are kept.
        MarkGivenValues("Kreis", KreisInputs());
        errorInIF = false;
        var k = new Kreis()
        {
            r = GetValue(IF_Kreis_Radius).f,
            d = GetValue(IF_Kreis_Durchmesser).f,
            u = GetValue(IF_Kreis_Umfang).f,
            A = GetValue(IF_Kreis_Flaecheninhalt).f,
            balpha = GetValue(IF_Kreis_Kreisbogen).f,
            Aalpha = GetValue(IF_Kreis_Kreisausschnitt).f,
            alpha = GetValue(IF_Kreis_Zentriwinkel).f,
            x = GetValue(IF_Kreis_Bogenmaß).f
        };
        print(k.d);
        // All eight fields are both read and written, so any of them can serve as input.
        Kreis kreis = k.CalculateCircle(k);


        SetText(IF_Kreis_Radius, kreis.r);
        SetText(IF_Kreis_Durchmesser, kreis.d);
        SetText(IF_Kreis_Umfang, kreis.u);
        SetText(IF_Kreis_Kreisbogen, kreis.balpha);
        SetText(IF_Kreis_Flaecheninhalt, kreis.A);
        SetText(IF_Kreis_Kreisausschnitt, kreis.Aalpha);
        SetText(IF_Kreis_Zentriwinkel, kreis.alpha);
        SetText(IF_Kreis_Bogenmaß, kreis.x);
    }

    public void ClearCircle()
    {
        ClearIF(KreisInputs());
    }

    /// <summary>
    /// Order of fields here sets the order in which MarkGivenValues and ClearIF visit them; both
    /// arrays are rebuilt on each call.
    /// </summary>
    public TMP_InputField[] KreisInputs()
    {
        return new TMP_InputField[] { IF_Kreis_Radius,IF_Kreis_Durchmesser,IF_Kreis_Umfang,
        IF_Kreis_Kreisbogen,IF_Kreis_Flaecheninhalt,IF_Kreis_Kreisausschnitt,IF_Kreis_Zentriwinkel,
        IF_Kreis_Bogenmaß };
    }
    
    public TMP_InputField[] DreieckInputs()
    {
        return new TMP_InputField[] { IF_Dreieck_Seite_a,IF_Dreieck_Seite_b,IF_Dreieck_Seite_c,
        IF_Dreieck_Alpha,IF_Dreieck_Beta,IF_Dreieck_Gamma,IF_Dreieck_Flaeche,IF_Dreieck_Höhe,
            IF_Dreieck_Umfang,IF_Dreieck_HypAbs_q,IF_Dreieck_HypAbs_p};
    }

    //-------------- Einheiten Umrechner --------------

    public void SetupUnitConverterScreen()
    {
        // Resets to the first category and fills the unit dropdowns before the category dropdown
        // is filled.
        current_unit_type_category = UnitConverter.UnitCategories.Strecke;
        setOptionsList(current_unit_type_category);
        List<TMP_Dropdown.OptionData> drop_cat = new List<TMP_Dropdown.OptionData>();
        // The category dropdown index is later cast straight to UnitCategories, so this string
        // array must list categories in the enum's order.
        foreach (var category in UnitConverter.UnitCategories_string_array)
        {
            drop_cat.Add(new TMP_Dropdown.OptionData() { text = category });
        }
        drop_Einheiten_Kategorien.ClearOptions();
        drop_Einheiten_Kategorien.AddOptions(drop_cat);
        // Slider and label both start at 2 digits.
        slider_digits.value = 2;
        txt_digits.text = "2";
        IF_Einheiten_links.text = string.Empty;
        IF_Einheiten_rechts.text = string.Empty;
    }

    /// <summary>
    /// changedIF tells which side was edited: true means the left field, false the right.
    /// forceConvert always runs a left-to-right conversion, used after a unit or category change.
    /// </summary>
    public void ConvertUnits(bool changedIF, bool forceConvert = false)
    {
        double inputValue = 0;
        // && binds tighter than ||, so this branch runs when the left field is selected and was
        // edited, or whenever forceConvert is true.
        if (isIFSelected(IF_Einheiten_links) && changedIF || forceConvert)
        {
            errorInIF = false;
            // The stored left value is only updated while the user is typing in it; a forced
            // conversion keeps the previous stored value.
            if (IF_Einheiten_links.isFocused)
                unitConverterResultLinks = GetValue(IF_Einheiten_links).d;

            inputValue = GetValue(IF_Einheiten_links).d;

            // Zero converts to zero in every category, so the right side is set to "0" and the
            // method returns before InsertResultIntoIF reformats the left field.
            if (inputValue == 0 && !errorInIF)
            {
                unitConverterResultRechts = 0;
                IF_Einheiten_rechts.text = "0";
                return;
            }

            switch (current_unit_type_category)
            {
                case UnitConverter.UnitCategories.Strecke:
                    // valueFrom and valueTo are plain indexes, so the dropdown order must match
                    // each unit enum's order.
                    unitConverterResultRechts = UnitConverter.WegConverter(inputValue, (UnitConverter.Weg)valueFrom, (UnitConverter.Weg)valueTo);
                    break;
                case UnitConverter.UnitCategories.Flaeche:
                    unitConverterResultRechts = UnitConverter.FlaechenConverter(inputValue, (UnitConverter.Flaeche)valueFrom, (UnitConverter.Flaeche)valueTo);
                    break;
                case UnitConverter.UnitCategories.Volumen:
                    unitConverterResultRechts = UnitConverter.VolumenConverter(inputValue, (UnitConverter.Volumen)valueFrom, (UnitConverter.Volumen)valueTo);
                    break;
                case UnitConverter.UnitCategories.Geschwindigkeit:
                    unitConverterResultRechts = UnitConverter.GeschwindigkeitConverter(inputValue, (UnitConverter.Geschwindigkeit)valueFrom, (UnitConverter.Geschwindigkeit)valueTo);
                    break;
            }

            if (errorInIF)
            {
                IF_Einheiten_rechts.text = errorText;
            }
        }
        else if (isIFSelected(IF_Einheiten_rechts) && !changedIF)
        {
            errorInIF = false;
            if (IF_Einheiten_rechts.isFocused)
                unitConverterResultRechts = GetValue(IF_Einheiten_rechts).d;

            inputValue = GetValue(IF_Einheiten_rechts).d;

            if (inputValue == 0 && !errorInIF)
            {
                unitConverterResultLinks = 0;
                IF_Einheiten_links.text = "0";
                return;
            }

            switch (current_unit_type_category)
            {
                case UnitConverter.UnitCategories.Strecke:
                    // E.g. with left metres and right kilometres, typing in the right field
                    // converts from the right unit back to the left unit.
                    unitConverterResultLinks = UnitConverter.WegConverter(inputValue, (UnitConverter.Weg)valueTo, (UnitConverter.Weg)valueFrom);
                    break;
                case UnitConverter.UnitCategories.Flaeche:
                    unitConverterResultLinks = UnitConverter.FlaechenConverter(inputValue, (UnitConverter.Flaeche)valueTo, (UnitConverter.Flaeche)valueFrom);
                    break;
                case UnitConverter.UnitCategories.Volumen:
                    unitConverterResultLinks = UnitConverter.VolumenConverter(inputValue, (UnitConverter.Volumen)valueTo, (UnitConverter.Volumen)valueFrom);
                    break;
                case UnitConverter.UnitCategories.Geschwindigkeit:
                    unitConverterResultLinks = UnitConverter.GeschwindigkeitConverter(inputValue, (UnitConverter.Geschwindigkeit)valueTo, (UnitConverter.Geschwindigkeit)valueFrom);
                    break;
            }

            if (errorInIF)
            {
                IF_Einheiten_links.text = errorText;
            }
        }
        // Skipped on zero input because of the early returns above; leaves the focused field
        // untouched.
        InsertResultIntoIF();
    }

    /// <summary>
    /// Rebuilds both unit dropdowns from the string array of the current category and selects the
    /// first unit on the left and the second on the right.
    /// </summary>
    private void setOptionsList(UnitConverter.UnitCategories current_unit_category)
    {
        List<TMP_Dropdown.OptionData> drop_einheiten = new List<TMP_Dropdown.OptionData>();
        // Switches on the field current_unit_type_category.
        switch (current_unit_type_category)
        {
            case UnitConverter.UnitCategories.Strecke:
                foreach (var item in UnitConverter.weg_string_array)
                {
                    drop_einheiten.Add(new TMP_Dropdown.OptionData() { text = item });
                }
                break;
            case UnitConverter.UnitCategories.Flaeche:
                foreach (var item in UnitConverter.flaeche_string_array)
                {
                    drop_einheiten.Add(new TMP_Dropdown.OptionData() { text = item });
                }
                break;
            case UnitConverter.UnitCategories.Volumen:
                foreach (var item in UnitConverter.volumen_string_array)
                {
                    drop_einheiten.Add(new TMP_Dropdown.OptionData() { text = item });
                }
                break;
            case UnitConverter.UnitCategories.Geschwindigkeit:
                foreach (var item in UnitConverter.geschwindigkeit_string_array)
                {
                    drop_einheiten.Add(new TMP_Dropdown.OptionData() { text = item });
                }
                break;
        }
        drop_Einheit_links.ClearOptions();
        drop_Einheit_links.AddOptions(drop_einheiten);
        drop_Einheit_links.value = 0;
        drop_Einheit_rechts.ClearOptions();
        drop_Einheit_rechts.AddOptions(drop_einheiten);
        drop_Einheit_rechts.value = 1;
    }

    public void SwitchUnit()
    {
        // Called when a unit changes: recomputes the right side from the stored left value.
        ConvertUnits(true, true);
    }

    /// <summary>
    /// Swaps the stored values and then the dropdown selections, so each number stays with its unit
    /// on the other side; e.g. 1 m | 100 cm becomes 100 cm | 1 m.
    /// </summary>
    public void SwapUnits()
    {
        (unitConverterResultLinks, unitConverterResultRechts) = (unitConverterResultRechts, unitConverterResultLinks);
        string textLinks = Math.Round(unitConverterResultLinks, digits).ToString();
        string textRechts = Math.Round(unitConverterResultRechts, digits).ToString();
        IF_Einheiten_links.text = textLinks;
        IF_Einheiten_rechts.text = textRechts;
        (drop_Einheit_links.value, drop_Einheit_rechts.value) = (drop_Einheit_rechts.value, drop_Einheit_links.value);
    }

    public void switchUnitTypeCategory(int drop_value)
    {
        // Dropdown index maps directly onto the enum; the unit selections are reset, the options
        // rebuilt and the right side recomputed.
        current_unit_type_category = (UnitConverter.UnitCategories)drop_value;
        drop_Einheit_links.value = 0;
        drop_Einheit_rechts.value = 1;
        setOptionsList(current_unit_type_category);
        ConvertUnits(true, true);
    }

    /// <summary>
    /// True only when the given field is the EventSystem's selected object; used to decide the
    /// conversion direction.
    /// </summary>
    public bool isIFSelected(TMP_InputField IF)
    {
        if (EventSystem.current.currentSelectedGameObject == IF.gameObject)
            return true;
        else
            return false;
    }

    public void IF_OnValueChanged(bool changedIF)
    {
        ConvertUnits(changedIF, false);
    }

    public void SliderDigits_OnValueChanged(float value)
    {
        // Reads the slider itself rather than the passed value; the cast to int drops any
        // fraction.
        digits = (int)slider_digits.value;
        txt_digits.text = digits.ToString();
        InsertResultIntoIF();
    }

    public void setTo_Number(int to_number)
    {
        valueTo = to_number;
    }

    public void setFrom_Number(int from_number)
    {
        valueFrom = from_number;
    }

    /// <summary>
    /// Does nothing after an error so errorText stays visible; a focused field is not rewritten so
    /// typing is not interrupted by rounding.
    /// </summary>
    private void InsertResultIntoIF()
    {
        if (errorInIF)
            return;

        if (!IF_Einheiten_links.isFocused)
            IF_Einheiten_links.text = Math.Round(unitConverterResultLinks, digits).ToString();

        if (!IF_Einheiten_rechts.isFocused)
            IF_Einheiten_rechts.text = Math.Round(unitConverterResultRechts, digits).ToString();
    }

    /// <summary>
    /// Given values are recorded only on the first call after a clear or a change of calculation
    /// name. On that call filled fields are kept and empty ones locked; on later calls every field
    /// not recorded is emptied. E.g. filling a and b, solving, then solving again clears the
    /// computed c and angles before the second solve.
    /// </summary>
    public void MarkGivenValues(string calculation, params TMP_InputField[] IFs)
    {
        // Switching between triangle and circle forgets the given values of the other screen.
        if(calculation != lastCalculation)
        {
            givenValues.Clear();
        }

        lastCalculation = calculation;
        if(givenValues.Count > 0)
        {
            foreach (var iF in IFs)
            {
                if (!givenValues.Contains(iF))
                {
                    iF.text=string.Empty;
                }
            }
        }
        else
        {
            foreach (var item in IFs)
            {
                if (item.text.Length > 0)
                {
                    givenValues.Add(item);
                }
                else
                {
                    // Locked fields are outputs for this calculation; ClearIF makes them editable
                    // again.
                    item.interactable = false;
                }
            }
        }
    }

    /// <summary>
    /// Calculator text as of the previous edit; compared with the new text to find what was typed
    /// or deleted.
    /// </summary>
    private string lastInput = string.Empty;
    /// <summary>
    /// autoCompletion turns bracket completion on; insertVariables puts argument placeholders such
    /// as (x;n) in place of empty brackets.
    /// </summary>
    public bool autoCompletion = true;
    public bool insertVariables;

    /// <summary>
    /// An empty field counts as zero, so blank solver fields are passed on as 0; any other text
    /// goes through Calculator.Calculate.
    /// </summary>
    Result GetValue(TMP_InputField IF)
    {
        if (IF.text.Length == 0)
        {
            return new Result(0);
        }
        return Calculator.Calculate(IF.text);
    }

    void SetText(TMP_InputField IF, float value)
    {
        // Writes errorText instead of the value whenever the evaluation flag is set.
        IF.text = errorInIF ? errorText : value.ToString();
    }

    /// <summary>
    /// Empties each field, makes it editable again and forgets the given values, so the next solve
    /// records the inputs anew.
    /// </summary>
    void ClearIF(params TMP_InputField[] IField)
    {
        foreach (var iF in IField)
        {
            iF.text = string.Empty;
            iF.interactable = true;
            givenValues.Clear();
        }
    }

    /// <summary>
    /// Called on each change of the calculator input: first completes brackets by comparing the new
    /// text with lastInput, then evaluates the text and shows the result.
    /// </summary>
    public void CalculatorInput_OnValueChanged(string str)
    {
        char[] charArrayStr = str.ToCharArray();
        char[] charArrayLastStr = lastInput.ToCharArray();

        bool findDifference = false;
        string combinedString = string.Empty;

        if (autoCompletion)
        {
            // Growing text: find where the new character went in.
            if (charArrayStr.Length > charArrayLastStr.Length)
            {
                // Stops at the first position that differs: a '(' typed at the caret gets a ')'
                // inserted right after it; otherwise the scan keeps going only if no matching
                // character came before. E.g. "ab" to "a(b" with the caret at 1 gives "a()b".
                for (int i = 0; i < charArrayLastStr.Length; i++)
                {
                    if (charArrayStr[i] != charArrayLastStr[i])
                    {
                        if (charArrayStr[i] == '(' && IF_CalculatorInput.caretPosition == i)
                        {
                            // lastInput is updated before the assignment so any value-changed
                            // callback raised by it compares against the already completed text.
                            lastInput = IF_CalculatorInput.text.Insert(i + 1, ")");
                            IF_CalculatorInput.text = IF_CalculatorInput.text.Insert(i + 1, ")");
                            break;
                        }
                        if (!findDifference)
                        {
                            continue;
                        }
                        break;
                    }

                    findDifference = true;
                }

                // Typing the end of a function name appends its bracket pair and puts the caret
                // just inside. E.g. "pow" with placeholders becomes "pow(x;n)", length 8, and the
                // caret goes to 8 - 5 + 1 = 4, right after "(".
                if (str.EndsWith("pow"))
                {
                    combinedString = insertVariables ? "(x;n)" : "()";
                    IF_CalculatorInput.text += combinedString;
                    IF_CalculatorInput.caretPosition = IF_CalculatorInput.text.Length - combinedString.Length + 1;

                }
                else if (str.EndsWith("log"))
                {
                    combinedString = insertVariables ? "(base;value)" : "()";
                    IF_CalculatorInput.text += combinedString;
                    IF_CalculatorInput.caretPosition = IF_CalculatorInput.text.Length - combinedString.Length + 1;
                }
                else if (StringEndsWith(str, "rand", "random", "rnd", "rndm"))
                {
                    combinedString = insertVariables ? "(min;max)" : "()";
                    IF_CalculatorInput.text += combinedString;
                    IF_CalculatorInput.caretPosition = IF_CalculatorInput.text.Length - combinedString.Length + 1;
                }
                else if (StringEndsWith(str, "round", "≈"))
                {
                    combinedString = insertVariables ? "(x;decimals)" : "()";
                    IF_CalculatorInput.text += combinedString;
                    IF_CalculatorInput.caretPosition = IF_CalculatorInput.text.Length - combinedString.Length + 1;
                }
                else if (StringEndsWith(str, "sin", "cos", "tan", "sqrt", "rt", "wurzel", "squareroot", "root", "√", "sq", "square", "quad", "quadtrat", "^"))
                {
                    combinedString = insertVariables ? "(x)" : "()";
                    IF_CalculatorInput.text += combinedString;
                    IF_CalculatorInput.caretPosition = IF_CalculatorInput.text.Length - combinedString.Length + 1;
                }
                else if (str.EndsWith("("))
                {
                    IF_CalculatorInput.text += ")";
                }
            }
            else
            {
                // Shrinking or same-length text: deleting a '(' that was followed by ')' also
                // removes the ')'. E.g. "()" with '(' deleted becomes ")" and then "".
                for (int i = 0; i < charArrayStr.Length; i++)
                {
                    if (charArrayStr[i] != charArrayLastStr[i])
                    {
                        if(charArrayLastStr[i] == '(' && charArrayStr[i] == ')')
                        {
                            lastInput = IF_CalculatorInput.text.Remove(i, 1);
                            IF_CalculatorInput.text = IF_CalculatorInput.text.Remove(i, 1);
                            break;
                        }
                        if (!findDifference)
                        {
                            continue;
                        }
                        break;
                    }

                    findDifference = true;
                }
            }
        }
        // Keeps the completed text as the baseline for the next edit.
        lastInput = IF_CalculatorInput.text;

        errorInIF = false;
        Result result = GetValue(IF_CalculatorInput);
        lastValidCalculatorResult = result.f;
        // If the value divided by π gives a Result with a nonzero i member, the result is shown as
        // a multiple of π: 2π shows as "2π", exactly π as "π" and -π as "-π".
        Result piFactor = new Result(lastValidCalculatorResult / Mathf.PI);
        if (piFactor.i != 0)
        {
            float num = lastValidCalculatorResult / Mathf.PI;
            print(num);

            if(num > 0) 
            { 
                if (num == 1) txt_CalculatorResult.text = "π";
                else txt_CalculatorResult.text = num + "π";  
            }
            else if (num < 0) 
            { 
                if (num == -1) txt_CalculatorResult.text = "-π";
                else txt_CalculatorResult.text = num + "π"; 
            }
        }
        else if(!errorInIF)
        {
            txt_CalculatorResult.text = lastValidCalculatorResult.ToString();
        }

        // An empty input always clears the result label, overriding anything set above.
        if (IF_CalculatorInput.text.Length == 0)
        {
            txt_CalculatorResult.text = string.Empty;
        }
    }
    /// <summary>
    /// True if compare ends with any of the given suffixes; with no suffixes it returns false.
    /// </summary>
    private bool StringEndsWith(string compare, params string[] strings)
    {
        foreach (var item in strings)
        {
            if(compare.EndsWith(item))
                return true;
        }
        return false;
    }
    private float lastValidCalculatorResult;

    //Um zB Zahlen aus dem Numpad einfügen zu können
    public void InsertExpression(string exp)
    {
        // Any expression containing "rand" is replaced by the text of a generated random value.
        if (exp.Contains("rand"))
        {
            exp = Calculator.Random(1, 0, false).s;
        }
        if (exp == "ans")
        {
            exp = Calculator.Ans.s;
        }
        // "backspace" removes the character before the caret and moves the caret back one; at
        // position 0 nothing happens.
        if (exp == "backspace")
        {
            if (IF_CalculatorInput.caretPosition == 0)
            {
                return;
            }
            int caret = IF_CalculatorInput.caretPosition;
            IF_CalculatorInput.text = IF_CalculatorInput.text.Remove(caret - 1, 1);
            IF_CalculatorInput.caretPosition = caret - 1;
            print(IF_CalculatorInput.caretPosition.ToString() + " " + IF_CalculatorInput.text.Length.ToString());
        }
        else
        {
            // Inserts at the caret and moves the caret past the insert. E.g. "12" with the caret
            // at 1 and "+" gives "1+2" with the caret at 2.
            IF_CalculatorInput.text = IF_CalculatorInput.text.Insert(IF_CalculatorInput.caretPosition, exp);
            IF_CalculatorInput.caretPosition = IF_CalculatorInput.caretPosition + exp.Length;
        }
        // Refocuses the field, since clicking a numpad button takes the focus away from it.
        IF_CalculatorInput.ActivateInputField();
        IF_CalculatorInput.ForceLabelUpdate();
    }

    //Animation für Calculator Input Field
    public void PlayCalculatorIFAnimation(Animator anim)
    {
        anim.SetTrigger("Play");
        IF_CalculatorInput.ActivateInputField();
    }

    //Wenn der Equals Button im Numpad gedrückt wird
    public void Calculator_OnEquals()
    {
        // Moves the shown result, which may read like "2π", into the input, empties the result
        // label and stores the same text as Ans.
        IF_CalculatorInput.text = txt_CalculatorResult.text;
        txt_CalculatorResult.text = string.Empty;
        Calculator.Ans = new Result(IF_CalculatorInput.text);
    }

    public void SetCalculatorMode()
    {
        // Flips between radians and degrees and re-evaluates the current input so the shown result
        // follows the new mode.
        Calculator.modeRadian = !Calculator.modeRadian;
        txt_CalculatorMode.text = Calculator.modeRadian ? "RAD" : "DEG";
        CalculatorInput_OnValueChanged(IF_CalculatorInput.text);
    }

    /// <summary>
    /// Moves the caret one place left or right, kept within 0 and the text length, then refocuses
    /// the field so the caret stays visible.
    /// </summary>
    public void CalculatorInputMove(bool left)
    {
        if (left && IF_CalculatorInput.caretPosition > 0)
        {
            IF_CalculatorInput.caretPosition -= 1;
        }
        else if (!left && IF_CalculatorInput.caretPosition < IF_CalculatorInput.text.Length)
        {
            IF_CalculatorInput.caretPosition += 1;
        }
        IF_CalculatorInput.ActivateInputField();
        IF_CalculatorInput.ForceLabelUpdate();
    }
}
