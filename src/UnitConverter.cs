/*
 * Converts distances, areas, volumes and speeds between fixed units by scaling the input into a
 * base unit (meter, square meter, cubic meter, meter per second) and then out of it. Each
 * converter switches on the source unit to fill a static base-unit field, then switches on the
 * target unit to scale that value out again. The string arrays hold display names in the same
 * order as the matching enums and are built once through LanguageManager.SetText when the class is
 * initialized.
 */
using UnityEngine;


class UnitConverter
{
    /// <summary>
    /// Six names in the order of Weg (mm, cm, dm, m, km, NM), so entry i names the Weg member with
    /// value i.
    /// </summary>
    public static string[] weg_string_array = { LanguageManager.SetText("Millimeter", "Millimeters"), LanguageManager.SetText("Zentimeter", "Centimeters"), LanguageManager.SetText("Dezimter", "Decimeter"), "Meter", "Kilometer", LanguageManager.SetText("Nautische Meilen", "Nautic Miles") };
    public static string[] flaeche_string_array = { LanguageManager.SetText("Quadratmillimeter", "Squar millimeters"), LanguageManager.SetText("Quadratzentimeter", "Square centimeters"), LanguageManager.SetText("Quadratdezimeter", "Square decimeters"), LanguageManager.SetText("Quadratmeter", "Square meters"), LanguageManager.SetText("Quadratkilometer", "Square kilometers") };
    /// <summary>
    /// Ten names in Volumen order: the five cubic units first, then ml, cl, dl, l and hl.
    /// </summary>
    public static string[] volumen_string_array = { LanguageManager.SetText("Kubikmillimeter", "Cubic millimeter"), LanguageManager.SetText("Kubikzentimeter", "Cubic centimeters"), LanguageManager.SetText("Kubikdezimeter", "Cubic decimeters"), LanguageManager.SetText("Kubikmeter", "Cubic meters"), LanguageManager.SetText("Kubikkilometer", "Cubic kilometers"), LanguageManager.SetText("Milliter", "Milliliters"), LanguageManager.SetText("Zentiliter", "Centiliters"), LanguageManager.SetText("Deziliter", "Deciliters"), LanguageManager.SetText("Liter", "Liters"), LanguageManager.SetText("Hektoliter", "Hectoliters") };
    public static string[] geschwindigkeit_string_array = { "Km/h", "m/s" };
    /// <summary>
    /// One name per UnitCategories member, in the same order.
    /// </summary>
    public static string[] UnitCategories_string_array = { LanguageManager.SetText("Strecke", "Distance"), LanguageManager.SetText("Fläche", "Area"), LanguageManager.SetText("Volumen", "Volume"), LanguageManager.SetText("Geschwindigkeit", "Velocity") };

    public enum Weg
    {
        mm,
        cm,
        dm,
        m,
        km,
        NM
    }
    public enum Flaeche
    {
        Smm,
        Scm,
        Sdm,
        Sm,
        Skm
    }
    public enum Volumen
    {
        Cmm,
        Ccm,
        Cdm,
        Cm,
        Ckm,
        ml,
        cl,
        dl,
        l,
        hl
    }
    public enum Geschwindigkeit
    {
        kmh,
        ms
    }

    public enum UnitCategories
    {
        Strecke,
        Flaeche,
        Volumen,
        Geschwindigkeit
    }

    /// <summary>
    /// Scratch values in the base unit, shared by all calls. Each converter sets its field in the
    /// first switch and reads it in the second within the same call.
    /// </summary>
    private static double standard_m = 0;
    private static double standard_Square_m = 0;
    private static double standard_Cubic_m = 0;
    private static double standard_Velocity_ms = 0;

    /// <summary>
    /// Example: 2 km becomes 2000 m, then 2000 / 1852 ≈ 1.0799 NM.
    /// </summary>
    public static double WegConverter(double value, Weg weg_From, Weg weg_To)
    {
        switch (weg_From)
        {
            case Weg.m:
                standard_m = value;
                break;
            case Weg.dm:
                standard_m = 0.1 * value;
                break;
            case Weg.cm:
                standard_m = 0.01 * value;
                break;
            case Weg.mm:
                standard_m = 0.001 * value;
                break;
            case Weg.km:
                standard_m = 1000 * value;
                break;
            // One nautical mile is taken as 1852 m.
            case Weg.NM:
                standard_m = 1852 * value;
                break;
            default:
                break;
        }
        switch (weg_To)
        {
            case Weg.m:
                return standard_m;
            case Weg.mm:
                return standard_m * 1000;
            case Weg.cm:
                return standard_m * 100;
            case Weg.dm:
                return standard_m * 10;
            case Weg.km:
                return standard_m * 0.001;
            case Weg.NM:
                return standard_m / 1852;
            // A target outside the listed enum members returns 0.
            default:
                return 0;
        }
    }
    /// <summary>
    /// The area factors are the squares of the length factors. For example, 3 Sdm is 0.03 m², then
    /// 0.03 · 10000 = 300 Scm.
    /// </summary>
    public static double FlaechenConverter(double value, Flaeche flaeche_From, Flaeche flaeche_To)
    {
        switch (flaeche_From)
        {
            case Flaeche.Sm:
                standard_Square_m = value;
                break;
            case Flaeche.Smm:
                standard_Square_m = value / 1000000;
                break;
            case Flaeche.Scm:
                standard_Square_m = 0.0001 * value;
                break;
            case Flaeche.Sdm:
                standard_Square_m = value / 100;
                break;
            case Flaeche.Skm:
                standard_Square_m = 1000000 * value;
                break;
            default:
                break;
        }
        switch (flaeche_To)
        {
            case Flaeche.Sm:
                return standard_Square_m;
            case Flaeche.Smm:
                return standard_Square_m * 1000000;
            case Flaeche.Scm:
                return standard_Square_m * 10000;
            case Flaeche.Sdm:
                return standard_Square_m * 100;
            case Flaeche.Skm:
                return standard_Square_m / 1000000;
            default:
                return 0;
        }
    }
    /// <summary>
    /// Liters tie into the cubic units through 1 l = 1 dm³ = 1/1000 m³, so l shares its factor with
    /// Cdm and ml with Ccm. Example: 2 l is 0.002 m³, then 0.002 · 1000000 = 2000 Ccm.
    /// </summary>
    public static double VolumenConverter(double value, Volumen volumen_from, Volumen volumen_to)
    {
        switch (volumen_from)
        {
            case Volumen.Cm:
                standard_Cubic_m = value;
                break;
            case Volumen.Cmm:
                standard_Cubic_m = value / 1000000000;
                break;
            case Volumen.Ccm:
                standard_Cubic_m = value / 1000000;
                break;
            case Volumen.Cdm:
                standard_Cubic_m = value / 1000;
                break;
            case Volumen.Ckm:
                standard_Cubic_m = 1000000000 * value;
                break;
            case Volumen.l:
                standard_Cubic_m = value / 1000;
                break;
            // 1 cl = 10 ml = 1/100000 m³.
            case Volumen.cl:
                standard_Cubic_m = value / 100000;
                break;
            case Volumen.ml:
                standard_Cubic_m = value / 1000000;
                break;
            case Volumen.dl:
                standard_Cubic_m = value / 10000;
                break;
            // 1 hl = 100 l = 1/10 m³.
            case Volumen.hl:
                standard_Cubic_m = value / 10;
                break;
            default:
                break;
        }
        switch (volumen_to)
        {
            case Volumen.Cm:
                return standard_Cubic_m;
            case Volumen.Cmm:
                return standard_Cubic_m * 1000000000;
            case Volumen.Ccm:
                return standard_Cubic_m * 1000000;
            case Volumen.Cdm:
                return standard_Cubic_m * 1000;
            case Volumen.Ckm:
                return standard_Cubic_m / 1000000000;
            case Volumen.l:
                return standard_Cubic_m * 1000;
            case Volumen.cl:
                return standard_Cubic_m * 100000;
            case Volumen.ml:
                return standard_Cubic_m * 1000000;
            case Volumen.dl:
                return standard_Cubic_m * 10000;
            case Volumen.hl:
                return standard_Cubic_m * 10;
            default:
                return 0;
        }
    }
    /// <summary>
    /// 1 m/s equals 3.6 km/h, so 90 kmh becomes 25 m/s, and 25 m/s converts back to 90 kmh.
    /// </summary>
    public static double GeschwindigkeitConverter(double value, Geschwindigkeit geschwindigkeit_from, Geschwindigkeit geschwindigkeit_to)
    {
        switch (geschwindigkeit_from)
        {
            case Geschwindigkeit.kmh:
                standard_Velocity_ms = (value / 3.6);
                break;
            case Geschwindigkeit.ms:
                standard_Velocity_ms = value;
                break;
            default:
                break;
        }
        switch (geschwindigkeit_to)
        {
            case Geschwindigkeit.kmh:
                return standard_Velocity_ms * 3.6;
            case Geschwindigkeit.ms:
                return standard_Velocity_ms;
            default:
                return 0;
        }
    }
}
