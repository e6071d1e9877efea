/*
 * Stores one course selection (two LK choices, GK flags, profile and previous language) and
 * derives from it the GK list and weekly hours per subject. The constructor assigns the
 * properties, logs them to the Unity console, then builds array_gk by starting from every GK value
 * and removing each one excluded by the LK picks or an unset flag. getHours answers per subject
 * name from the LK properties and membership in array_gk, so it relies on the list the constructor
 * built.
 */
using System;
using System.Collections;
using UnityEngine;

internal class Belegplan
{
    /// <summary>
    /// Integer codes passed to the constructor are cast into this enum and into Profil by position,
    /// so 0 is französisch, 1 russisch and 2 latein.
    /// </summary>
    public enum Fremdsprache
    {
        französisch,
        russisch,
        latein
    }

    public enum GK
    {
        deutsch,
        mathe,
        englisch,
        fremdsprache2,
        kunst,
        musik,
        geschichte,
        GRW,
        geo,
        bio,
        chemie,
        physik,
        ethik,
        sport,
        astronomie,
        informatik
    }

    public enum LK1
    {
        mathe,
        deutsch
    }

    public enum LK2
    {
        physik,
        bio,
        geschichte,
        englisch
    }

    public enum Profil
    {
        nawi,
        gewi,
        küpro
    }

    public LK1 leistungskurs_1 { get; set; }
    public LK2 leistungskurs_2 { get; set; }

    /// <summary>
    /// Holds boxed GK values left after setGK; getHours tests membership here, so for the subjects
    /// it checks, a value missing from the list counts as 0 hours.
    /// </summary>
    public ArrayList array_gk { get; set; }
    /// <summary>
    /// Code for music and art: 0 keeps only musik, 1 keeps only kunst, 2 keeps both, and any other
    /// value removes neither.
    /// </summary>
    public int musik_kunst { get; set; }
    public bool is_grw { get; set; }
    public bool is_geo { get; set; }
    public bool is_fremdsprache { get; set; }
    public bool is_musik { get; set; }
    public bool is_kunst { get; set; }

    public bool is_bio_as_gk { get; set; }
    public bool is_physik_as_gk { get; set; }
    public bool is_chemie { get; set; }
    public bool is_info { get; set; }
    public bool is_astro { get; set; }

    public Fremdsprache bisherige_fremdsprache { get; set; }
    public Profil profil { get; set; }

    public Belegplan(LK1 lk1, LK2 lk2, int musik_kunst, bool info, bool grw, bool geo, bool astro, bool chemie, bool physik_as_gk,
        bool bio_as_gk, bool fremdsprache, int bisherige_fremdsprache_int, int profil_int)
    {
        leistungskurs_1 = lk1;
        leistungskurs_2 = lk2;
        this.musik_kunst = musik_kunst;

        is_info = info;
        is_grw = grw;
        is_geo = geo;
        is_astro = astro;
        is_chemie = chemie;
        is_physik_as_gk = physik_as_gk;
        is_bio_as_gk = bio_as_gk;
        is_fremdsprache = fremdsprache;

        // Casting an int outside an enum's range throws nothing; the value is stored as an unnamed
        // enum value and prints as its number.
        bisherige_fremdsprache = (Fremdsprache) bisherige_fremdsprache_int;
        profil = (Profil) profil_int;

        // Logging runs before setGK, so array_gk is still unset here; PrintAlleKurse reads only
        // the properties assigned above.
        PrintAlleKurse();

        // The return value is dropped because setGK also assigns array_gk itself.
        setGK(leistungskurs_1, leistungskurs_2, musik_kunst, info, grw, geo, astro, chemie, physik_as_gk, bio_as_gk,
            fremdsprache);
    }

    public void PrintAlleKurse()
    {
        MonoBehaviour.print("LK 1: " + leistungskurs_1);
        MonoBehaviour.print("LK 2: " + leistungskurs_2);

        MonoBehaviour.print("Französisch: " + is_fremdsprache);

        MonoBehaviour.print("Musik: " + musik_kunst);
        MonoBehaviour.print("Geo: " + is_geo);
        MonoBehaviour.print("GRW: " + is_grw);
        MonoBehaviour.print("BIO GK:" + is_bio_as_gk);
        MonoBehaviour.print("Physik GK:" + is_physik_as_gk);

        MonoBehaviour.print("Chemie: " + is_chemie);

        MonoBehaviour.print("Astro: " + is_astro);
        MonoBehaviour.print("Info: " + is_info);

        MonoBehaviour.print("Profil: " + profil);
        MonoBehaviour.print("2. Fremdsprache: " + bisherige_fremdsprache);
    }

    /// <summary>
    /// Builds the GK list by subtraction: each LK choice and each false flag removes its subject.
    /// ArrayList.Remove compares with Equals and does nothing when the item is absent, so removing
    /// a subject twice is harmless. Example: lk2 bio with bio_as_gk false removes GK.bio in the
    /// switch, and the later flag check finds nothing left to remove.
    /// </summary>
    private ArrayList setGK(LK1 lk1, LK2 lk2, int musik_kunst, bool info, bool grw, bool geo, bool astro,
        bool chemie, bool physik_as_gk, bool bio_as_gk, bool fremdsprache_as_gk)
    {
        // A fresh list on each call, so repeated calls don't stack removals.
        array_gk = new ArrayList();

        // Ethik and sport are never removed below, so they always stay in the list.
        foreach (GK item in Enum.GetValues(typeof(GK))) array_gk.Add(item);

        {
            switch (lk1)
            {
                case LK1.mathe:
                    array_gk.Remove(GK.mathe);
                    break;
                case LK1.deutsch:
                    array_gk.Remove(GK.deutsch);
                    break;
            }
        }

        switch (lk2)
        {
            case LK2.englisch:
                array_gk.Remove(GK.englisch);
                break;
            case LK2.bio:
                array_gk.Remove(GK.bio);
                break;
            case LK2.physik:
                array_gk.Remove(GK.physik);
                break;
            case LK2.geschichte:
                array_gk.Remove(GK.geschichte);
                break;
        }

        // Example: musik_kunst 0 removes kunst, so getHours gives musik 2 hours and kunst 0.
        switch (musik_kunst)
        {
            case 0:
                array_gk.Remove(GK.kunst);
                break;
            case 1:
                array_gk.Remove(GK.musik);
                break;
            case 2:
                break;
        }

        if (!grw)
            array_gk.Remove(GK.GRW);

        if (!geo)
            array_gk.Remove(GK.geo);

        if (!astro)
            array_gk.Remove(GK.astronomie);

        if (!info)
            array_gk.Remove(GK.informatik);

        if (!chemie)
            array_gk.Remove(GK.chemie);

        if (!physik_as_gk)
            array_gk.Remove(GK.physik);

        if (!bio_as_gk)
            array_gk.Remove(GK.bio);

        if (!fremdsprache_as_gk)
            array_gk.Remove(GK.fremdsprache2);

        return array_gk;
    }

    /// <summary>
    /// Maps an exact, case-sensitive subject name to weekly hours: 5 for the chosen LK subject, 4
    /// for mathe, deutsch, englisch and geschichte otherwise, 4 for biologie and physik only when
    /// still in array_gk, 2 for other GK subjects present in the list and 0 when absent. Ethik and
    /// sport always give 2, and any unknown name gives 0.
    /// </summary>
    public int getHours(string subject)
    {
        switch (subject)
        {
            case "mathe":
                if (leistungskurs_1 == LK1.mathe)
                    return 5;
                return 4;
            case "deutsch":
                if (leistungskurs_1 == LK1.deutsch)
                    return 5;
                return 4;
            case "biologie":
                if (leistungskurs_2 == LK2.bio)
                    return 5;
                // The LK test must come first because setGK removed the LK subject from array_gk;
                // testing membership first would give 0 instead of 5.
                if (!array_gk.Contains(GK.bio))
                    return 0;
                return 4;
            case "physik":
                if (leistungskurs_2 == LK2.physik)
                    return 5;
                if (!array_gk.Contains(GK.physik))
                    return 0;
                return 4;
            case "englisch":
                if (leistungskurs_2 == LK2.englisch)
                    return 5;
                return 4;
            case "geschichte":
                if (leistungskurs_2 == LK2.geschichte)
                    return 5;
                return 4;


            case "musik":
                if (array_gk.Contains(GK.musik))
                    return 2;
                return 0;
            case "kunst":
                if (array_gk.Contains(GK.kunst))
                    return 2;
                return 0;
            case "grw":
                if (array_gk.Contains(GK.GRW))
                    return 2;
                return 0;
            case "geo":
                if (array_gk.Contains(GK.geo))
                    return 2;
                return 0;
            case "chemie":
                if (array_gk.Contains(GK.chemie))
                    return 2;
                return 0;
            case "fremdsprache":
                if (array_gk.Contains(GK.fremdsprache2))
                    return 2;
                return 0;
            case "astro":
                if (array_gk.Contains(GK.astronomie))
                    return 2;
                return 0;
            case "info":
                if (array_gk.Contains(GK.informatik))
                    return 2;
                return 0;
            case "ethik":
                return 2;
            case "sport":
                return 2;
        }

        return 0;
    }
}
