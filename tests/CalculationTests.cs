/*
 * Exercises the calculator screen through its CalculationManager. The constructor calls the
 * inherited Start and takes the manager from the scene. Each test then types into input fields,
 * sets toggles, sliders and dropdowns, or calls the manager's handlers directly, and compares the
 * texts that fields and labels show. Typing goes through the stub's TMP_InputField.Type, which
 * replaces the field's whole text and raises onValueChanged, so the manager reacts as it would to
 * the user. Key presses reach the scene through Input and one Engine.Frame, and opened URLs are
 * read back from the log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class CalculationTests : SceneTest
{
    readonly CalculationManager calc;

    public CalculationTests()
    {
        Start();
        calc = scene.Get<CalculationManager>();
    }

    /// <summary>
    /// Parses each field's text as a double and rounds it to the given digits, so 36.8699 becomes
    /// 36.87 with 2, and comparisons hold to fixed decimals.
    /// </summary>
    static double[] Values(TMP_InputField[] fields, int digits)
    {
        return fields.Select(f => Math.Round(double.Parse(f.text), digits)).ToArray();
    }

    [Fact]
    public void CalculatorShowsResultOfTypedExpression()
    {
        // A static field, so the degree mode set here lasts for later tests in the process; the
        // mode is switched back at the end of this test.
        Calculator.modeRadian = false;
        TMP_InputField input = calc.IF_CalculatorInput;
        input.Type("2*3");
        Assert.Equal("6", calc.txt_CalculatorResult.text);
        input.Type("sqrt(16)");
        Assert.Equal("4", calc.txt_CalculatorResult.text);
        // function results are numbers, only a lone "e" is Euler's number
        var results = new Dictionary<string, string> { ["sqrt(16)+1"] = "5", ["sin(30)+sin(30)"] = "1", ["wurzel(16)"] = "4",
            ["square(3)"] = "9", ["perm(5;2)"] = "20", ["1e3"] = "1000", ["e"] = "2.718282", ["fac(13)"] = "6.227021E+09", ["ncr(20;10)"] = "184756" };
        foreach (var term in results.Keys)
        {
            input.Type(term);
            Assert.Equal(results[term], calc.txt_CalculatorResult.text);
        }
        // 1/100000 is 1E-05; after equals, appending *2 gives 2E-05, shown in exponent form.
        input.Type("1/100000");
        calc.Calculator_OnEquals();
        calc.InsertExpression("*2");
        Assert.Equal("2E-05", calc.txt_CalculatorResult.text);
        // pi*2 is shown as a multiple of π; after equals, +1 gives 2π+1 ≈ 7.2831853, shown rounded
        // to 7.283186.
        input.Type("pi*2");
        Assert.Equal("2π", calc.txt_CalculatorResult.text);
        calc.Calculator_OnEquals();
        calc.InsertExpression("+1");
        Assert.Equal("7.283186", calc.txt_CalculatorResult.text);
        input.Type("sin(30)");
        Assert.Equal("0.5", calc.txt_CalculatorResult.text);

        calc.SetCalculatorMode();
        Assert.Equal("RAD", calc.txt_CalculatorMode.text);
        // In radian mode sin(30) is about -0.988; the expected text is that value as a float,
        // formatted by ToString.
        string rad = ((float)Math.Sin(30)).ToString();
        Assert.Equal(rad, calc.txt_CalculatorResult.text);

        // An incomplete expression leaves the last result in place and brings up no error screen.
        input.Type("2+");
        Assert.Equal(rad, calc.txt_CalculatorResult.text);
        Assert.False(Shown("errorScreen"));
        calc.SetCalculatorMode();
    }

    [Fact]
    public void CalculatorCompletesAndEditsInput()
    {
        TMP_InputField input = calc.IF_CalculatorInput;
        input.Type("1+(");
        Assert.Equal("1+()", input.text);
        input.text = string.Empty;
        input.Type("pow");
        calc.InsertExpression("2");
        Assert.Equal("pow(2)", input.text);
        input.text = string.Empty;
        calc.insertVariables = true;
        input.Type("pow");
        Assert.Equal("pow(x;n)", input.text);

        // Type leaves the caret after "12". A move with true steps left, so 7 lands between 1 and
        // 2. A move right followed by backspace then drops the 2. With 456, a left move and
        // backspace remove the 5, and 9 takes its place.
        input.Type("12");
        calc.CalculatorInputMove(true);
        calc.InsertExpression("7");
        Assert.Equal("172", input.text);
        calc.CalculatorInputMove(false);
        calc.InsertExpression("backspace");
        Assert.Equal("17", input.text);
        input.Type("456");
        calc.CalculatorInputMove(true);
        calc.InsertExpression("backspace");
        calc.InsertExpression("9");
        Assert.Equal("496", input.text);

        // Equals moves the result 6 into the input and clears the label; ans then inserts that 6
        // again, so 6+6 shows 12.
        input.Type("2*3");
        calc.Calculator_OnEquals();
        Assert.Equal("6", input.text);
        Assert.Empty(calc.txt_CalculatorResult.text);
        calc.InsertExpression("+");
        calc.InsertExpression("ans");
        Assert.Equal("6+6", input.text);
        Assert.Equal("12", calc.txt_CalculatorResult.text);

        var animator = Find<Animator>("IF_CalculatorInput");
        calc.PlayCalculatorIFAnimation(animator);
        Assert.True(animator.GetBool("Play"));
    }

    [Fact]
    public void RightTriangleFromTwoLegs()
    {
        // Legs 3 and 4 give hypotenuse 5, alpha atan(3/4) ≈ 36.87°, area 3·4/2 = 6, height 3·4/5 =
        // 2.4, perimeter 12 and sections 16/5 = 3.2 and 9/5 = 1.8; only the two given fields stay
        // editable.
        calc.IF_Dreieck_Seite_a.Type("3");
        calc.IF_Dreieck_Seite_b.Type("4");
        calc.CalculateAndShowDreieck();
        // a, b, c, alpha, beta, gamma, area, height, perimeter, q, p
        Assert.Equal(new[] { 3, 4, 5, 36.87, 53.13, 90, 6, 2.4, 12, 3.2, 1.8 }, Values(calc.DreieckInputs(), 2));
        Assert.Equal(2, calc.DreieckInputs().Count(f => f.interactable));

        // Doubling the legs doubles every length, quadruples the area and keeps the angles.
        calc.IF_Dreieck_Seite_a.Type("6");
        calc.IF_Dreieck_Seite_b.Type("8");
        calc.CalculateAndShowDreieck();
        Assert.Equal(new[] { 6, 8, 10, 36.87, 53.13, 90, 24, 4.8, 24, 6.4, 3.6 }, Values(calc.DreieckInputs(), 2));
        Assert.True(calc.IF_Dreieck_Seite_a.interactable && calc.IF_Dreieck_Seite_b.interactable);

        calc.ClearDreieck();
        Assert.All(calc.DreieckInputs(), f => Assert.True(f.text.Length == 0 && f.interactable));
        // One unreadable input turns every field into Error.
        calc.IF_Dreieck_Seite_a.Type("3+");
        calc.IF_Dreieck_Seite_b.Type("4");
        calc.CalculateAndShowDreieck();
        Assert.All(calc.DreieckInputs(), f => Assert.Equal("Error", f.text));
        calc.ClearDreieck();

        // A right angle typed into alpha turns on toggleDreieck_Hyp_a. Switching b on turns a off
        // through their group, moves the 90 to beta and clears alpha.
        calc.IF_Dreieck_Alpha.Type("90");
        Assert.True(calc.toggleDreieck_Hyp_a.isOn);
        Assert.False(calc.toggleDreieck_Hyp_c.isOn);
        calc.toggleDreieck_Hyp_b.isOn = true;
        Assert.Equal("90", calc.IF_Dreieck_Beta.text);
        Assert.Empty(calc.IF_Dreieck_Alpha.text);
    }

    [Fact]
    public void CircleFromRadiusOrPerimeter()
    {
        // Radius 2 gives diameter 4, perimeter 2π·2 ≈ 12.566 and area π·2² ≈ 12.566.
        calc.IF_Kreis_Radius.Type("2");
        calc.CalculateAndShowKreis();
        var main = new[] { calc.IF_Kreis_Radius, calc.IF_Kreis_Durchmesser, calc.IF_Kreis_Umfang, calc.IF_Kreis_Flaecheninhalt };
        Assert.Equal(new[] { 2, 4, 12.566, 12.566 }, Values(main, 3));

        calc.ClearCircle();
        Assert.All(calc.KreisInputs(), f => Assert.True(f.text.Length == 0 && f.interactable));
        // From perimeter 10: radius 10/(2π) ≈ 1.592, diameter 3.183 and area π·1.592² ≈ 7.958.
        calc.IF_Kreis_Umfang.Type("10");
        calc.CalculateAndShowKreis();
        Assert.Equal(new[] { 1.592, 3.183, 10, 7.958 }, Values(main, 3));
    }

    [Fact]
    public void UnitConverterConvertsBothWays()
    {
        TMP_InputField left = calc.IF_Einheiten_links, right = calc.IF_Einheiten_rechts;
        // As the asserts show, the pair at indices 4 and 3 converts by a factor of 1000 in both
        // directions.
        calc.drop_Einheit_links.value = 4;
        calc.drop_Einheit_rechts.value = 3;
        left.Type("1.5");
        Assert.Equal("1500", right.text);
        right.Type("2500");
        Assert.Equal("2.5", left.text);
        left.Type("1.23456");
        Assert.Equal("1234.56", right.text);
        // With 0 digits the right side shows 1234.56 rounded to 1235; 2 digits are set back before
        // the swap.
        calc.slider_digits.value = 0;
        Assert.Equal("1235", right.text);
        calc.slider_digits.value = 2;

        // Swapping exchanges texts and units, and the new right side shows 1.23456 rounded to 2
        // digits.
        calc.SwapUnits();
        Assert.Equal(new[] { "1234.56", "1.23" }, new[] { left.text, right.text });
        Assert.Equal(new[] { 3, 4 }, new[] { calc.drop_Einheit_links.value, calc.drop_Einheit_rechts.value });

        calc.drop_Einheiten_Kategorien.value = 2;
        calc.drop_Einheit_links.value = 8;
        calc.drop_Einheit_rechts.value = 5;
        left.Type("2");
        Assert.Equal("2000", right.text);
        // Text that isn't a number shows Error on the other side. An incomplete expression on the
        // right keeps its text there and raises no error screen.
        left.Type("abc");
        Assert.Equal("Error", right.text);
        right.Type("2*");
        Assert.Equal(new[] { "Error", "2*" }, new[] { left.text, right.text });
        Assert.False(Shown("errorScreen"));
    }

    /// <summary>
    /// Puts the field under the pointer through the EventSystem's hovered list, presses the keys
    /// and runs one frame. Update handlers see the keys before Input clears them at the frame's
    /// end.
    /// </summary>
    static void Keys(TMP_InputField hovered, params KeyCode[] keys)
    {
        EventSystem.current.hovered.Clear();
        EventSystem.current.hovered.Add(hovered.gameObject);
        Input.Press(keys);
        Engine.Frame();
    }

    [Fact]
    public void ControlKeysCopyPasteAndClearHoveredField()
    {
        calc.IF_Kreis_Radius.text = "42";
        Keys(calc.IF_Kreis_Radius, KeyCode.LeftControl, KeyCode.C);
        Keys(calc.IF_Kreis_Umfang, KeyCode.LeftControl, KeyCode.V);
        Assert.Equal("42", calc.IF_Kreis_Umfang.text);
        Keys(calc.IF_Kreis_Umfang, KeyCode.LeftControl, KeyCode.Delete);
        Assert.Empty(calc.IF_Kreis_Umfang.text);

        // A read-only field keeps its text through paste and delete.
        calc.IF_Kreis_Durchmesser.text = "1";
        calc.IF_Kreis_Durchmesser.readOnly = true;
        Keys(calc.IF_Kreis_Durchmesser, KeyCode.LeftControl, KeyCode.V);
        Keys(calc.IF_Kreis_Durchmesser, KeyCode.LeftControl, KeyCode.Delete);
        Assert.Equal("1", calc.IF_Kreis_Durchmesser.text);
    }

    [Fact]
    public void PdfSheetsOpenShippedFiles()
    {
        Application.dataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
        var urls = new List<string>();
        // OpenURL logs "OpenURL " followed by the URL; Substring(8) drops that eight-character
        // prefix.
        Application.LogCallback listen = (message, trace, type) => { if (message.StartsWith("OpenURL ")) urls.Add(message.Substring(8)); };
        Application.logMessageReceived += listen;
        scene.Get<PDFManager>().showPDF(0);
        scene.Get<PDFManager>().showPDF(1);
        // Unsubscribed before asserting, so later log messages don't reach the list.
        Application.logMessageReceived -= listen;
        Assert.Equal(new[] { "DreieckPDF.pdf", "LineareFunktionen.pdf" }, urls.Select(Path.GetFileName));
        Assert.All(urls, url => Assert.True(File.Exists(url)));
    }
}
