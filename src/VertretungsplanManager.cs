/*
 * Shows the class's substitution list. LoadVertretungsplan opens the screen and calls
 * SetVertretungsPlan when a reload is requested or when the static vertretungsplanIsLoaded flag is
 * clear; SettingsManager clears that flag when the class changes. SetVertretungsPlan picks a
 * weekday code, downloads that day's XML to a file, parses it and deletes the file, then fills a
 * new scroll content object with a title, one row per matching entry and a footer block.
 * OpenVertretungsplanInWebMethod builds the same day code and opens the file's address in the
 * system browser instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Xml;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class VertretungsplanManager : MonoBehaviour
{
    /// <summary>
    /// morgen stands for tomorrow. Any other name is turned into its day code from its first two
    /// letters with the first one capitalised, so dienstag gives Di.
    /// </summary>
    public enum Wochentage
    {
        morgen,
        montag,
        dienstag,
        mittwoch,
        donnerstag,
        freitag
    }

    public GameObject MainMenuScreen;
    public GameObject VertretungsplanScreen;

    public GameObject field_Änderungen;

    public TextMeshProUGUI txt_VetretungsplanSpecification;
    public TextMeshProUGUI txt_vertretungsplan_subtitle;
    public TextMeshProUGUI txt_vertretungsplan_informationen;
    public TextMeshProUGUI txt_vertretungsplan_keineänderungen;

    public GameObject connectionErrorScreen;
    public GameObject txt_loading;

    public GameObject vertretungsplanScreen;

    public VerticalLayoutGroup scrollviewLayoutGroupPrefab_vertretungsplan;
    public ScrollRect ScrollView_Vertretungsplan;

    /// <summary>
    /// Address of the folder with the school's plan files; the school fills it in.
    /// </summary>
    public string vertretungsplanUrl = "https://school.example/fileadmin/Vertretungsplan/";

    /// <summary>
    /// Static so that SettingsManager can clear it; it is set only after a complete parse.
    /// </summary>
    public static bool vertretungsplanIsLoaded;

    /// <summary>
    /// Swaps the main menu for the plan screen. Tomorrow's plan for the stored class is loaded only
    /// on first use or on an explicit reload; otherwise the list already built is shown again. This
    /// method returns at the first await; an error while loading reaches the log.
    /// </summary>
    public async void LoadVertretungsplan(bool isReload)
    {
        vertretungsplanScreen.SetActive(true);
        MainMenuScreen.SetActive(false);

        if (isReload || !vertretungsplanIsLoaded)
        {
           
                
                await SetVertretungsPlan(Wochentage.morgen, AccountManager.userData.klasse);
            
        }
    }

    public void OpenVertretungsplanInWeb()
    {
        OpenVertretungsplanInWebMethod(Wochentage.morgen);
    }

    public async Task SetVertretungsPlan(Wochentage wochentag= Wochentage.morgen, string requestedKlasse = "")
    {
        txt_loading.SetActive(true);
        // Yields once so that control returns to the caller after the loading text is switched on
        // and before the network check and the download run.
        await Task.Delay(1);
        // With no network interface only the error screen is shown, and the list built earlier
        // stays in place.
        if (!NetworkInterface.GetIsNetworkAvailable())
        {
            connectionErrorScreen.SetActive(true);
            txt_loading.SetActive(false);
            return;
        }

        // Removes the previous content object so each load starts with an empty list; Destroy
        // takes effect at the end of the frame.
        if (ScrollView_Vertretungsplan.GetComponentInChildren<VerticalLayoutGroup>() != null)
        {
            Destroy(ScrollView_Vertretungsplan.GetComponentInChildren<VerticalLayoutGroup>().gameObject);
        }

        GameObject planContent = Instantiate(scrollviewLayoutGroupPrefab_vertretungsplan.gameObject, ScrollView_Vertretungsplan.transform);

        // The new copy becomes the scroll view's content, so scrolling follows the rows added
        // below.
        ScrollView_Vertretungsplan.content=planContent.GetComponent<RectTransform>();

        #region XML read
        //XML auslesen
        string wochentag_xml = null;
        // Maps three-letter DayOfWeek prefixes to the German two-letter codes used in the file
        // name.
        var longDaysToShortDays = new Dictionary<string, string> {
            { "Mon","Mo" },
            { "Tue","Di" },
            { "Wed","Mi" },
            { "Thu","Do" },
            { "Fri","Fr" },
            { "Sat","Sa" },
            { "Sun","So" }
        };

        if (wochentag != Wochentage.morgen) //take the selected day
        {
            wochentag_xml = char.ToUpper(wochentag.ToString()[0]) + wochentag.ToString().Substring(1, 1);
        }
        else //or tomorrow
        {
            // Example: run on a Wednesday, tomorrow is Thursday, and "Thursday".Remove(3) gives
            // "Thu", which maps to "Do".
            wochentag_xml = longDaysToShortDays[DateTime.Today.AddDays(1).DayOfWeek.ToString().Remove(3)];
        }

        // Example: run on a Friday, tomorrow gives "Sa", so Monday's file is fetched instead.
        if (wochentag_xml == "Sa" || wochentag_xml == "So") // if the day is now sunday or saturday the other days are not valid to get the vertretungsplan, then we take monday
        {
            wochentag_xml = "Mo";
        }

        string url = vertretungsplanUrl + "p" + wochentag_xml + ".xml";
        // Download target on disk; it is deleted as soon as the XML has been loaded into memory.
        string path = Application.dataPath + "/Vertretungsplan.xml";

        // Any download failure shows the error screen and ends before the flag is set, leaving the
        // freshly emptied list on screen.
        using(WebClient webClient = new WebClient())
        {
            try
            {
                await webClient.DownloadFileTaskAsync(url, path);
                connectionErrorScreen.SetActive(false);
                txt_loading.SetActive(false);
            }
            catch
            {
                connectionErrorScreen.SetActive(true);
                txt_loading.SetActive(false);
                return;
            }
        }
        string meldung = "";
        string klasse = "";
        string stunde = "";
        string fach = "";
        string lehrer = "";
        string raum = "";

        string infobox = "";

        int counter = 0;

        XmlDocument xmlBearbeitet = new XmlDocument();
        // A null resolver stops the parser from fetching external entities or DTDs that the
        // downloaded file refers to.
        xmlBearbeitet.XmlResolver = null;
        xmlBearbeitet.Load(path);
        XmlElement xRoot = xmlBearbeitet.DocumentElement;
        File.Delete(path);
        // Root children are read by name: kopf gives the title, haupt gives the rows and fuss
        // gives the footer lines. Any other node is ignored.
        foreach (XmlNode node in xRoot.ChildNodes)
        {
            if (node.Name == "kopf")
            {
                foreach (XmlNode kopfNode in node.ChildNodes)
                {
                    if (kopfNode.Name == "titel")
                    {
                        // With no class requested the plain title is shown; otherwise the class is
                        // put in front of it, so class 7b gives "7b - " followed by the title.
                        if (requestedKlasse == "")
                            txt_VetretungsplanSpecification.text = kopfNode.InnerText;
                        else
                            txt_VetretungsplanSpecification.text = requestedKlasse + " - " + kopfNode.InnerText;
                    }
                }
            }
            if (node.Name == "haupt")
            {
                foreach (XmlNode eintrag in node.ChildNodes)
                {
                    // The first child of each entry holds the class, and the test is a substring
                    // match, so an empty requestedKlasse matches every entry. Children 0 to 5 are
                    // then read by position.
                    if (eintrag.ChildNodes.Item(0).InnerText.Contains(requestedKlasse))
                    {
                        // The Änderungen heading is added only once, before the first matching
                        // row.
                        if(counter == 0)
                        {
                            TextMeshProUGUI subtitle = Instantiate(txt_vertretungsplan_subtitle, planContent.transform);//subtitle "Änderungen"
                            subtitle.text = "Änderungen";
                            subtitle.color = AppearanceManager.SetColor(Color.black, Color.white);
                        }

                        klasse = eintrag.ChildNodes.Item(0).InnerText;
                        stunde = eintrag.ChildNodes.Item(1).InnerText;
                        fach = eintrag.ChildNodes.Item(2).InnerText;
                        lehrer = eintrag.ChildNodes.Item(3).InnerText;
                        raum = eintrag.ChildNodes.Item(4).InnerText;
                        infobox = eintrag.ChildNodes.Item(5).InnerText;
                        
                        // Empty cells show four dashes so the row keeps its layout; the class and
                        // info cells may stay empty.
                        if (stunde.Length == 0)
                            stunde = "----";
                        if (fach.Length == 0)
                            fach = "----";
                        if (lehrer.Length == 0)
                            lehrer = "----";
                        if (raum.Length == 0)
                            raum = "----";

                        // Each text in the prefab copy is filled according to its object name,
                        // using a case-insensitive substring match. Every check runs, so a name
                        // that contains two keys ends up with the later value.
                        TMP_Text[] texts = Instantiate(field_Änderungen, planContent.transform, false).GetComponentsInChildren<TMP_Text>();
                        foreach (TMP_Text element in texts)
                        {
                            if (element.gameObject.name.ToLower().Contains("klasse"))
                            {
                                element.text = klasse;
                            }
                            if (element.gameObject.name.ToLower().Contains("stunde"))
                            {
                                element.text = stunde;
                            }
                            if (element.gameObject.name.ToLower().Contains("fach"))
                            {
                                element.text = fach;
                            }
                            if (element.gameObject.name.ToLower().Contains("lehrer"))
                            {
                                element.text = lehrer;
                            }
                            if (element.gameObject.name.ToLower().Contains("raum"))
                            {
                                element.text = raum;
                            }
                            if (element.gameObject.name.ToLower().Contains("info"))
                            {
                                element.text = infobox;
                            }
                            element.color = AppearanceManager.SetColor(Color.black, Color.white);
                        }
                        counter = counter + 1;
                    }
                }
                // If counter is still 0 after the loop, no entry matched, so the no-changes notice
                // is added to the list.
                if (counter == 0)
                {
                    TextMeshProUGUI keineStundenausfälle = Instantiate(txt_vertretungsplan_keineänderungen, planContent.transform);
                    keineStundenausfälle.color = AppearanceManager.SetColor(Color.black, Color.white);
                }
            }
            // fussText starts empty for every root node, so only the children of fuss are collected
            // into it, one line each.
            string fussText = string.Empty;
            if (node.Name == "fuss")
            {
                foreach (XmlNode zeile in node.ChildNodes)
                {
                    fussText = fussText + zeile.InnerText + "\n";
                }
                // The heading and the footer appear whenever fuss has any child, because even an
                // empty child adds a newline and so makes fussText non-empty.
                if (fussText != string.Empty)
                {
                    TextMeshProUGUI subtitle = Instantiate(txt_vertretungsplan_subtitle, planContent.transform);
                    subtitle.text = "Zusätzliche Informationen";
                    subtitle.color = AppearanceManager.SetColor(Color.black, Color.white);

                    TextMeshProUGUI footer = Instantiate(txt_vertretungsplan_informationen, planContent.transform);
                    footer.text = fussText;
                    footer.color = AppearanceManager.SetColor(Color.black, Color.white);

                }
            }
        }

        if(meldung.Length == 0)
        {
            txt_vertretungsplan_keineänderungen.enabled = true;
        }
        else
        {
            txt_vertretungsplan_keineänderungen.enabled = false;
        }
        txt_loading.SetActive(false);
        // Set only at the very end, so any early return leaves the next LoadVertretungsplan to try
        // again.
        vertretungsplanIsLoaded = true;
        #endregion
    }

    /// <summary>
    /// Repeats the day-code logic of SetVertretungsPlan; a change to one must also be made in the
    /// other so that both use the same day. Process.Start hands the address to the system's default
    /// handler.
    /// </summary>
    public void OpenVertretungsplanInWebMethod(Wochentage wochentag = Wochentage.morgen)
    {
        string wochentag_xml = null;
        var longDaysToShortDays = new Dictionary<string, string> {
            { "Mon","Mo" },
            { "Tue","Di" },
            { "Wed","Mi" },
            { "Thu","Do" },
            { "Fri","Fr" },
            { "Sat","Sa" },
            { "Sun","So" }
        };

        if (wochentag != Wochentage.morgen) //take the selected day
        {
            wochentag_xml = char.ToUpper(wochentag.ToString()[0]) + wochentag.ToString().Substring(1, 1);
        }
        else //or tomorrow
        {
            wochentag_xml = longDaysToShortDays[DateTime.Today.AddDays(1).DayOfWeek.ToString().Remove(3)];
        }

        if (wochentag_xml == "Sa" || wochentag_xml == "So") // if the day is now sunday or saturday the other days are not valid to get the vertretungsplan, then we take monday
        {
            wochentag_xml = "Mo";
        }

        System.Diagnostics.Process.Start(vertretungsplanUrl + "p" + wochentag_xml + ".xml");
    }
}
