/*
 * Shows the next 30 days of events from one Google Calendar as a scrollable grid of buttons in a
 * Unity UI, opens a detail panel for a tapped event, and offers a form to create, edit, duplicate
 * or delete events. LoadCalendar drives the display: the nested Calendar class authorizes, fetches
 * the events into the static currentEvents, and LoadCalendar turns that list into date headers and
 * rows of buttons. OpenEventInformation stores the tapped event in the static currentEvent, which
 * the edit form, DeleteEvent and the link openers later read, so the detail panel has to be opened
 * before those act on an event. Done markers are kept in
 * AccountManager.userData.calendarEventsDone and are pruned on each completed build. ModifyEvent
 * validates the form, maps the selected type to a color id, writes through Calendar and then
 * reloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Services;
using Google.Apis.Util.Store;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CalendarManager : MonoBehaviour
{
    /// <summary>
    /// Path of the OAuth client secrets JSON read by Calendar.Connect. DeleteCalendarData and
    /// CalendarDataExist also open this file with FileMode.Open before doing anything, so they
    /// throw when it is missing.
    /// </summary>
    public static string credentialsFPath() { return Application.dataPath + "/credentials.json"; }

    /// <summary>
    /// Set at the end of every LoadCalendar run that gets past its checks. LoadCalendar compares it
    /// with calendarRefreshTimeSpan minutes to skip reloads when refresh is false. It is static, so
    /// every CalendarManager shares it.
    /// </summary>
    public static DateTime lastRefresh;
    /// <summary>
    /// Written by Calendar.GetEvents and read by LoadCalendar. A rebuild with onlyRebuild set
    /// reuses whatever list was fetched last.
    /// </summary>
    public static Events currentEvents;

    public VerticalLayoutGroup verticalLayoutGroup;
    public HorizontalLayoutGroup horizontalLayout;
    public Button eventElement;
    public TextMeshProUGUI txt_Date;
    public ScrollRect scrollRect;
    public GameObject connectionRequestScreen;

    /// <summary>
    /// Button colors, picked by EventColor from an event's ColorId.
    /// </summary>
    public Color colorHausaufgabe;
    public Color colorTest;
    public Color colorErinnerung;
    public Color colorInformation;
    public Color colorVideokonferenz;
    public Color colorSpecific;
    /// <summary>
    /// Year-month-day string of the previously placed event. LoadCalendar compares it with each
    /// event's date to decide when to start a new date header.
    /// </summary>
    string latestDate;

    public GameObject image_Loading;
    public GameObject ConnectionErrorScreen;

    /// <summary>
    /// Set by SelectSubject and SelectType from button strings, or inferred from the summary in
    /// SetUpModificationScreen. SetSummary reads them to build the title, and ModifyEvent reads
    /// them to choose a color id and to decide whether a description is required.
    /// </summary>
    private EventSubjects selectedSubject;
    private EventTypes selectedType;

    /// <summary>
    /// Members are matched by their ToString text against UI strings and summary text, so renaming
    /// a member changes which inputs match it.
    /// </summary>
    private enum EventSubjects
    {
        None,
        Deutsch,
        Mathematik,
        Englisch,
        Russisch,
        Französisch,
        Latein,
        Kunst,
        Musik,
        Geschichte,
        Grw,
        Geografie,
        Nawi,
        Gewi,
        KüPro,
        Biologie,
        Chemie,
        Physik,
        Sport,
        Ethik,
        Informatik,
    }

    /// <summary>
    /// Declaration order matters when SetUpModificationScreen scans a summary, because a later
    /// match overwrites an earlier one. For example, a summary containing "MündlicheLK" also
    /// contains "LK", but it ends up as MündlicheLK because that member comes later.
    /// </summary>
    private enum EventTypes
    {
        None,
        Hausaufgabe,
        LK,
        KA,
        TÜ,
        MündlicheLK,
        Erinnerung,
        Videokonferenz,
        Information
    }
        

    /// <summary>
    /// Prepares the form in create mode (mode 0) as soon as the component starts.
    /// </summary>
    private void Start()
    {
        SetUpModificationScreen(0);
    }

    /// <summary>
    /// Rebuilds the scroll content from currentEvents and returns an ExceptionHandledData whose
    /// flag is set when the network is down or fetching fails. With onlyRebuild, the network fetch
    /// and the loading image are skipped, but the whole UI is still recreated.
    /// </summary>
    public async Task<ExceptionHandledData> LoadCalendar(bool refresh = true ,bool onlyRebuild = false)
    {
        // Throttle: if refresh is false and fewer than calendarRefreshTimeSpan minutes have
        // passed, return before touching the UI. For example, with a span of 5 and a last refresh
        // 3 minutes ago, nothing happens; at 6 minutes the reload runs.
        if(DateTime.Now < lastRefresh.AddMinutes(AccountManager.userData.calendarRefreshTimeSpan) && !refresh)
        {
            return new ExceptionHandledData();
        }

        if (!onlyRebuild)
            image_Loading.SetActive(true);
        InformationScreen.SetActive(false);
        ConnectionErrorScreen.SetActive(false);
        connectionRequestScreen.SetActive(false);
        // Awaits briefly, handing control back to the caller before the rebuild continues.
        await Task.Delay(1);
        // Removes the content built by the previous run, so rows do not pile up across reloads.
        if (scrollRect.GetComponentInChildren<VerticalLayoutGroup>() != null)
            Destroy(scrollRect.GetComponentInChildren<VerticalLayoutGroup>().gameObject);


        // Checked before any API call, so being offline shows the connection error screen instead
        // of an OAuth or request failure.
        if(!NetworkInterface.GetIsNetworkAvailable())
        {
            ConnectionErrorScreen.SetActive(true);
            image_Loading.SetActive(false);
            return new ExceptionHandledData { exceptionOccured = true };
        }

        if (!onlyRebuild)
        {
            // Connect reports its own errors through ExceptionHandler and does not rethrow. A
            // failed connect therefore surfaces as GetEvents failing on the next line.
            await Calendar.Connect();
            try
            {
                // GetEvents returns (events, status). A set status flag is turned into an
                // exception so that it goes through the same catch as a thrown one.
                if ((await Calendar.GetEvents()).Item2.exceptionOccured)
                    throw new Exception("Events could not be loaded");
            }
            catch (Exception ex)
            {

                print(ex.Message + ex.StackTrace);
                ConnectionErrorScreen.SetActive(true);
                image_Loading.SetActive(false);
                return new ExceptionHandledData { exceptionOccured = true };
            }
        }

        // A fresh vertical group becomes the ScrollRect's content. Each date header and each row
        // of buttons is added to it as a child.
        VerticalLayoutGroup currentVerticalLayoutGroup = Instantiate(verticalLayoutGroup, scrollRect.transform);
        scrollRect.content = currentVerticalLayoutGroup.GetComponent<RectTransform>();
        HorizontalLayoutGroup currentHorizLayoutGroup = Instantiate(horizontalLayout, currentVerticalLayoutGroup.transform);
        


        // index counts the events placed so far, and eventsInRow counts the buttons in the current
        // row. allEventIds collects the fetched ids for the done-list pruning after the loop.
        int index = 0;
        int eventsInRow = 0;
        List<string> allEventIds = new List<string>();

        foreach (var item in currentEvents.Items)
        {
            // The first event always gets a date header and a new row, whatever latestDate held
            // from an earlier run.
            if (index == 0)
            {
                TextMeshProUGUI dateText = Instantiate(txt_Date, currentVerticalLayoutGroup.transform);
                dateText.text = Calendar.SetDate(item.Start.Date, item.Start.DateTime);
                dateText.color = AppearanceManager.SetColor(Color.black, Color.white);

                currentHorizLayoutGroup = Instantiate(horizontalLayout, currentVerticalLayoutGroup.transform);

                latestDate = item.Start.Date;
            }


            // All-day events carry Start.Date and timed events carry only Start.DateTime.
            // ConvertFromDatetime turns a missing DateTime into null. A new header is started only
            // when neither form matches latestDate, so a timed event on the same day as the
            // previous all-day event stays under the same header.
            if (item.Start.Date != latestDate && Calendar.ConvertFromDatetime(item.Start.DateTime) != latestDate)
            {
                TextMeshProUGUI dateText = Instantiate(txt_Date, currentVerticalLayoutGroup.transform);
                dateText.text = Calendar.SetDate(item.Start.Date, item.Start.DateTime);
                dateText.color = AppearanceManager.SetColor(Color.black, Color.white);

                currentHorizLayoutGroup = Instantiate(horizontalLayout, currentVerticalLayoutGroup.transform);
                eventsInRow = 0;
            }


            // Row wrapping: the counter is increased first, and when it goes past 3 a new row
            // starts and the counter is reset to 0. After a header, events 1 to 3 fill the first
            // row. Event 4 opens a new row with the counter at 0, events 5 to 7 raise it to 3, and
            // event 8 wraps again. So the first row of a day holds 3 buttons and later rows hold
            // 4.
            eventsInRow++;
            if (eventsInRow > 3)
            {
                currentHorizLayoutGroup = Instantiate(horizontalLayout, currentVerticalLayoutGroup.transform);
                eventsInRow = 0;
            }

            // Records the date in the same year-month-day form that the header check above
            // compares against.
            if (item.Start.Date == null)
            {
                latestDate = Calendar.ConvertFromDatetime(item.Start.DateTime);
            }
            else
            {
                latestDate = item.Start.Date;
            }


            //Event Button instantiate

            Button eventButton = Instantiate(eventElement, currentHorizLayoutGroup.transform);
            eventButton.image.color = EventColor(item.ColorId);

            // An event counts as done when its id is in the user's saved done list. Done events
            // are drawn at half opacity below.
            bool done = false;
            if (AccountManager.userData.calendarEventsDone.Contains(item.Id))
            {
                done = true;
            }


            var textFields = eventButton.GetComponentsInChildren<TextMeshProUGUI>();
            // Null descriptions are stored as empty strings. SetEventDescription iterates the
            // text, and the detail panel reads its Length, so both rely on it not being null.
            if (item.Description == null)
                item.Description = "";
            foreach (var text in textFields)
            {
                text.color = AppearanceManager.SetColor(Color.black, Color.white);
                // Only children whose name contains "Summary" get the title. The length cap after
                // it applies to every child text at that moment. For example, a 30-character text
                // becomes its first 21 characters plus "...", 24 characters in all.
                if (text.gameObject.name.Contains("Summary"))
                    text.text = item.Summary;
                if (text.text.Length > 22)
                {
                    text.text = text.text.Remove(21) + "...";
                }
                if (text.gameObject.name.Contains("Description"))
                {
                    // Timed events get an "HH:mm - HH:mm" line before the wrapped description. The
                    // casts assume Start.DateTime and End.DateTime are both present whenever
                    // Start.Date is null.
                    if (item.Start.Date == null)
                    {
                        text.text = Calendar.ConvertToTime((DateTime)item.Start.DateTime) + " - " + Calendar.ConvertToTime((DateTime)item.End.DateTime) + "\n" +
                            Calendar.SetEventDescription(item.Description);
                    }
                    else
                    {
                        text.text = Calendar.SetEventDescription(item.Description);

                    }
                }
                // Done events keep their type color at alpha 0.5, and their text is set to a
                // half-transparent black or white through AppearanceManager.SetColor.
                if (done)
                {
                    eventButton.image.color  = new Color(EventColor(item.ColorId).r, EventColor(item.ColorId).g, 
                        EventColor(item.ColorId).b, 0.5f);

                    text.color = AppearanceManager.SetColor(new Color(0f, 0f, 0f, 0.5f), new Color(1f, 1f, 1f, 0.5f));                   
                }
            }

            // Takes a snapshot of the API event into EventData and attaches it to the button
            // through a CalendarEvent component. The click handler reads it back, so the detail
            // panel shows data as of this build.
            EventData calendarEvent = CalendarEvent.NewEvent(item.Id, item.Summary, item.Description,
                item.ColorId, item.Start.Date, item.Start.DateTime,
                item.End.Date, item.End.DateTime,
                item.Creator, item.Created, item.HtmlLink, item.Location);


            CalendarEvent ev = eventButton.gameObject.AddComponent<CalendarEvent>();
            ev.eventData = calendarEvent;

            // The lambda captures this iteration's ev, so each button opens its own event.
            eventButton.onClick.AddListener(() =>
            {
                OpenEventInformation(Calendar.ConvertToEventData(ev));
            });

            index++;

            allEventIds.Add(item.Id);
        }

        // Done ids that are no longer in the fetched window, such as events now in the past or
        // further than 30 days out, are removed and the user data is saved. On an onlyRebuild run,
        // the comparison uses the cached list.
        List<string> expiredIds = new List<string>();
        foreach (var doneId in AccountManager.userData.calendarEventsDone)
        {
            if (!allEventIds.Contains(doneId))
                expiredIds.Add(doneId);
        }
        AccountManager.userData.calendarEventsDone.RemoveAll(x => expiredIds.Contains(x));
        AccountManager.UserData.Save();


        // The layout pass runs after the frame, once all children exist. lastRefresh is updated
        // only here, on the success path.
        StartCoroutine(Refresh(currentVerticalLayoutGroup));
        image_Loading.SetActive(false);
        lastRefresh = DateTime.Now;

        return new ExceptionHandledData();
    }

    /// <summary>
    /// Redraws from the cached events without contacting the API. It is async void so a UI event
    /// can call it.
    /// </summary>
    public async void RebuildCalendar()
    {
        await LoadCalendar(true, true);
    }

    /// <summary>
    /// UI entry point: with false, the call is skipped while still inside the refresh window. With
    /// true, it always reloads from the API.
    /// </summary>
    public async void RefreshCalendar(bool refresh)
    {
        await LoadCalendar(refresh);
    }

    /// <summary>
    /// Static pass-throughs to the nested Calendar class, so UI buttons can call them.
    /// </summary>
    public static void OpenInWeb()
    {
        Calendar.OpenInWeb();
    }

    public static void OpenEventInWeb()
    {
        Calendar.OpenEventInWeb();
    }

    public static void OpenEventDiscordLink()
    {
        Calendar.OpenEventDiscordLink();
    }

    /// <summary>
    /// Disables the group, waits until the end of the frame, forces an immediate layout rebuild of
    /// its RectTransform, and then enables the group again.
    /// </summary>
    IEnumerator Refresh(VerticalLayoutGroup lay)
    {
        lay.enabled = false;

        yield return new WaitForEndOfFrame();

        LayoutRebuilder.ForceRebuildLayoutImmediate(lay.GetComponent<RectTransform>());
        lay.enabled = true;


    }


    public GameObject InformationScreen;

    public GameObject confirmationScreen;

    public TextMeshProUGUI txt_Summary;
    public TextMeshProUGUI txt_Description;
    public TextMeshProUGUI txt_DateTime;
    public TextMeshProUGUI txt_Creator;
    public TextMeshProUGUI txt_Created;
    public Toggle toggle_EventIsDone;
    public GameObject Group_Description;
    public GameObject Group_Created;
    public GameObject Group_DiscordLink;

    public Image backGroundColor;
    public Image titleColor;

    public Color lightHausaufgabe;
    public Color lightTest;
    public Color lightInformation;
    public Color lightErinnerung;
    public Color lightVideokonferenz;
    public Color lightSpecific;

    /// <summary>
    /// Fills the detail panel from an event, stores it as currentEvent for editing, deleting and
    /// opening links, and binds the done toggle to that event.
    /// </summary>
    public void OpenEventInformation(EventData ev)
    {
        Group_Description.SetActive(true);
        Group_Created.SetActive(true);

        confirmationScreen.SetActive(false);

        // Old listeners are removed before isOn is set below. Setting isOn fires onValueChanged,
        // so the previous event's listener would otherwise record or clear a done state.
        toggle_EventIsDone.onValueChanged.RemoveAllListeners();

        // The panel background uses the light variant of the type color. The title bar uses the
        // normal RGB but keeps its own alpha.
        backGroundColor.color = EventColor(ev.colorid, true);

        titleColor.color = new Color(EventColor(ev.colorid).r, EventColor(ev.colorid).g, EventColor(ev.colorid).b, titleColor.color.a);

        // Manual word wrap for the summary. index counts characters since the last break, and
        // remember holds the position of the last whitespace. Past 30 characters, the next
        // whitespace is replaced by a newline. Past 45 characters with no such break, a newline is
        // inserted after the remembered whitespace and the counter restarts. For example, a space
        // at position 35 on the first line becomes the line break.
        int index = 0;
        int totalIndex = 0;
        int remember = 0;

        txt_Summary.text = string.Empty;
        foreach (char item in ev.summary.ToCharArray())
        {
            if (char.IsWhiteSpace(item))
            {
                remember = totalIndex;
            }
            if (index > 30 && char.IsWhiteSpace(item))
            {
                index = 0;
                txt_Summary.text += "\n";
            }
            else if (index > 45)
            {
                txt_Summary.text = txt_Summary.text.Insert(remember + 1, "\n") + item.ToString();
                index = 0;
            }
            else
            {
                txt_Summary.text += item.ToString();
            }

            totalIndex++;
            index++;
        }



        // Descriptions that arrive from LoadCalendar are never null, because null was replaced by
        // an empty string there. An empty description hides its group.
        if (ev.description.Length == 0)
        {
            Group_Description.SetActive(false);
        }
        else
        {

            txt_Description.text = string.Empty;
            index = 0;
            totalIndex = 0;
            remember = 0;
            // Same wrapping scheme with wider limits. A whitespace after 75 characters becomes a
            // newline. After 85 characters without one, a newline is inserted after the last
            // remembered whitespace.
            foreach (char item in ev.description.ToCharArray())
            {
                if (char.IsWhiteSpace(item))
                {
                    remember = totalIndex;
                }
                if (index > 75 && char.IsWhiteSpace(item))
                {
                    index = 0;
                    txt_Description.text += "\n";
                }
                else
                {
                    txt_Description.text += item.ToString();
                }
                if (index > 85)
                {
                    txt_Description.text = txt_Description.text.Insert(remember + 1, "\n");
                    index = 0;
                }
                totalIndex++;
                index++;
            }
        }
        txt_Creator.text = ev.creator.DisplayName;

        // The created date is optional in the API data. The text is updated only when a value
        // exists.
        if (ev.created.HasValue)
            txt_Created.text = ev.created.Value.ToShortDateString();

        // The date is passed as unpadded year-month-day. ConvertToDateTime parses each part with
        // int.Parse, so the missing zero padding still works.
        txt_DateTime.text = Calendar.SetDate($"{ev.start.Year}-{ev.start.Month}-{ev.start.Day}");
        if (ev.hasTime)
        {
            txt_DateTime.text += "\n" + $"{ev.start.Hour:00}:{ev.start.Minute:00} - {ev.end.Hour:00}:{ev.end.Minute:00}";
        }

        // The Discord row appears whenever a link string is present.
        Group_DiscordLink.SetActive(ev.discordLink != null);

        // Static, so the nested Calendar class can read it when opening links, and the form can
        // read it in edit or duplicate mode.
        currentEvent = ev;

        // The state is set before the new listener is attached, so showing the panel never writes
        // to the done list.
        toggle_EventIsDone.isOn = AccountManager.userData.calendarEventsDone.Contains(ev.id);
        toggle_EventIsDone.onValueChanged.AddListener(a =>
        {
            SetEventDone(ev.id);
        });

        InformationScreen.SetActive(true);

        // Queues layout rebuild passes for the panel's first vertical group after the panel has
        // been activated.
        StartCoroutine(Refresh(InformationScreen.GetComponentInChildren<VerticalLayoutGroup>()));
        StartCoroutine(Refresh(InformationScreen.GetComponentInChildren<VerticalLayoutGroup>()));
        StartCoroutine(Refresh(InformationScreen.GetComponentInChildren<VerticalLayoutGroup>()));
        StartCoroutine(Refresh(InformationScreen.GetComponentInChildren<VerticalLayoutGroup>()));
    }

    /// <summary>
    /// Reads the toggle's current state rather than the listener's argument, updates the done list
    /// to match, and saves the user data.
    /// </summary>
    public void SetEventDone(string id)
    {
        if (toggle_EventIsDone.isOn)
        {
            AccountManager.userData.calendarEventsDone.Add(id);
        }
        else
        {
            AccountManager.userData.calendarEventsDone.Remove(id);
        }

        AccountManager.UserData.Save();
    }

    /// <summary>
    /// Maps a color id to a UI color: "10", "11", "7", "5" and "3" each have their own pair. Any
    /// other id, including null and the "8" written by ModifyEvent, falls back to the Specific
    /// colors. With light set, the paler variants are returned.
    /// </summary>
    private Color EventColor(string id, bool light = false)
    {
        if (light)
        {
            if (id == "10")
            {
                return lightHausaufgabe;
            }
            else if (id == "11")
            {
                return lightTest;
            }
            else if (id == "7")
            {
                return lightErinnerung;
            }
            else if (id == "5")
            {
                return lightInformation;
            }
            else if (id == "3")
            {
                return lightVideokonferenz;
            }
            else
            {
                return lightSpecific;
            }
        }
        else
        {
            if (id == "10")
            {
                return colorHausaufgabe;
            }
            else if (id == "11")
            {
                return colorTest;
            }
            else if (id == "7")
            {
                return colorErinnerung;
            }
            else if (id == "5")
            {
                return colorInformation;
            }
            else if (id == "3")
            {
                return colorVideokonferenz;
            }
            else
            {
                return colorSpecific;
            }
        }

    }

    #region EventModifikation
    public GameObject eventModifificationScreen;
    public GameObject eventModifificationScreenContent;
    public GameObject eventModifificationScreenSubjectContent;
    public GameObject eventModifificationScreenTypeContent;

    public TMP_InputField IF_Summary;
    public TMP_InputField IF_Description;

    public TMP_InputField IF_Date_Day;
    public TMP_InputField IF_Date_Month;
    public TMP_InputField IF_Date_Year;

    public TMP_InputField IF_Time_HourFrom;
    public TMP_InputField IF_Time_MinuteFrom;
    public TMP_InputField IF_Time_HourTo;
    public TMP_InputField IF_Time_MinuteTo;

    public TMP_InputField IF_DiscordLink_Channel;
    public TMP_InputField IF_DiscordLink_Message;
    public TMP_InputField IF_DiscordLink_Link;

    public TextMeshProUGUI txt_Error;

    public TextMeshProUGUI txt_btSaveCreateEvent;
    public TextMeshProUGUI txt_title;

    /// <summary>
    /// Starts out as an empty EventData. The link openers therefore see no link until an event has
    /// been opened, and OpenLink then does nothing.
    /// </summary>
    private static EventData currentEvent = new EventData();

    public Toggle toggle_HasTime;
    public Toggle toggle_UseCustomTitle;
    public Toggle toggle_LinkDiscord;

    /// <summary>
    /// Matches the string against the enum names exactly. An unmatched string leaves the previous
    /// selection in place, and the title is then regenerated.
    /// </summary>
    public void SelectSubject(string subject)
    {
        foreach (EventSubjects item in Enum.GetValues(typeof(EventSubjects)))
        {
            if (subject == item.ToString())
            {
                selectedSubject = item;
            }
        }

        SetSummary();
    }

    public void SelectType(string type)
    {
        foreach (EventTypes item in Enum.GetValues(typeof(EventTypes)))
        {
            if (type == item.ToString())
            {
                selectedType = item;
            }
        }
        SetSummary();
    }

    /// <summary>
    /// Names that ModifyEvent compares with the selected subject when choosing a color id.
    /// </summary>
    private string[] OptionalSubjects()
    {
        return new[]
        {
            "Russisch",
            "Latein",
            "Französisch",
            "Nawi",
            "Gewi",
            "Küpro",
            "Informatik"

        };
    }

    /// <summary>
    /// Builds the default title from subject and type. Without a subject, only Information,
    /// Videokonferenz and Erinnerung get past the prompt. Type None becomes "Event". Information
    /// asks for a custom title and turns the custom-title toggle on. For example, Mathematik with
    /// Hausaufgabe gives "Mathematik Hausaufgabe", while no subject with Erinnerung gives "
    /// Erinnerung" with a leading space.
    /// </summary>
    private void SetSummary()
    {
        string subjectName = selectedSubject.ToString();
        string typeName = selectedType.ToString();

        if(selectedSubject == EventSubjects.None && selectedType != EventTypes.Information &&
            selectedType != EventTypes.Videokonferenz && selectedType != EventTypes.Erinnerung)
        {
            IF_Summary.text = LanguageManager.SetText("Wähle ein Fach", "Choose a subject");
            return;
        }


        if (selectedSubject == EventSubjects.None)
            subjectName = string.Empty;

        if(selectedType == EventTypes.None)
        {

            typeName = "Event";

            subjectName = selectedSubject.ToString();

            if (selectedSubject == EventSubjects.None)
                subjectName = string.Empty;
        }

        if(selectedType == EventTypes.Information)
        {
            IF_Summary.text = LanguageManager.SetText("Titel eingeben", "Enter title");
            toggle_UseCustomTitle.isOn = true;
            return;
        }

        // Only Videokonferenz defaults to a timed event. Every other type resets the time toggle
        // to all-day.
        if (selectedType == EventTypes.Videokonferenz)
        {
            toggle_HasTime.isOn = true;
        }
        else
        {
            toggle_HasTime.isOn = false;
        }

        toggle_UseCustomTitle.isOn = false;

        IF_Summary.text = subjectName + " " + typeName;
    }

    /// <summary>
    /// Turning the custom title off regenerates the default title. Turning it on leaves whatever
    /// the user typed.
    /// </summary>
    public void SetCustomSummary(bool isOn)
    {
        if (isOn)
            return;

        SetSummary();
    }

    /// <summary>
    /// Mode 0 fills the form with defaults: an all-day event tomorrow. Mode 1 edits currentEvent,
    /// and mode 2 duplicates it, so for both the form is filled from the panel opened last. Only
    /// mode 1 labels the button "Save". ModifyEvent uses the stored mode to choose between updating
    /// and inserting.
    /// </summary>
    public void SetUpModificationScreen(int mode)
    {
        EventData data;

        if (mode == 0)
        {
            data = new EventData
            {
                summary = LanguageManager.SetText("Wähle ein Fach", "Choose a subject"),
                description = string.Empty,
                start = DateTime.Today.AddDays(1),
                end = DateTime.Today.AddDays(1),
                hasTime = false
            };
        }
        else
        {
            data = currentEvent;
        }


        toggle_HasTime.isOn = data.hasTime;
        toggle_UseCustomTitle.isOn = false;
        toggle_LinkDiscord.isOn = data.discordLink != null;

        // Moves the three scrollable contents back to world position zero.
        eventModifificationScreenContent.GetComponent<RectTransform>().position = new Vector3(0, 0, 0);
        eventModifificationScreenSubjectContent.GetComponent<RectTransform>().position = new Vector3(0, 0, 0);
        eventModifificationScreenTypeContent.GetComponent<RectTransform>().position = new Vector3(0, 0, 0);

        IF_Description.text = data.description;
        IF_Summary.text = data.summary;

        IF_Date_Year.text = data.start.Year.ToString();
        IF_Date_Month.text = data.start.Month.ToString();
        IF_Date_Day.text = data.start.Day.ToString();

        // The time fields are filled only for timed events. For all-day events they keep whatever
        // they held before.
        if(data.hasTime)
        {

            IF_Time_HourFrom.text = data.start.Hour.ToString();
            IF_Time_MinuteFrom.text = $"{data.start.Minute:00}";
            IF_Time_HourTo.text = data.end.Hour.ToString();
            IF_Time_MinuteTo.text = $"{data.end.Minute:00}";

            
        }

        // All three Discord fields are cleared, and only the full-link field is filled from an
        // existing event. The channel and message fields are never filled from existing data.
        IF_DiscordLink_Channel.text = string.Empty;
        IF_DiscordLink_Message.text = string.Empty;
        IF_DiscordLink_Link.text = string.Empty;

        if (currentEvent.discordLink != null)
        {
            IF_DiscordLink_Link.text = data.discordLink;
        }


        txt_Error.text = string.Empty;

        if (mode == 0)
            txt_title.text = LanguageManager.SetText("Erstellen", "Create");

        if (mode == 1)
            txt_title.text = LanguageManager.SetText("Bearbeiten", "Edit");

        if (mode == 2)
            txt_title.text = LanguageManager.SetText("Duplizieren", "Duplicate");

        // Infers the type and the subject from the summary text by substring match. When several
        // names match, the one declared later wins. When none match, the previous selection is
        // kept.
        if(mode != 0)
        {
            foreach (EventTypes item in Enum.GetValues(typeof(EventTypes)))
            {
                if(currentEvent.summary.Contains(item.ToString()))
                {
                    selectedType = item;
                }
            }

            foreach (EventSubjects item in Enum.GetValues(typeof(EventSubjects)))
            {
                if (currentEvent.summary.Contains(item.ToString()))
                {
                    selectedSubject = item;
                }
            }
        }


        txt_btSaveCreateEvent.text = (mode == 1) ? LanguageManager.SetText("Speichern", "Save") : LanguageManager.SetText("Erstellen", "Create");
    }

    /// <summary>
    /// Checks the form in a fixed order, and each failure writes txt_Error, hides the loading image
    /// and returns. If every check passes, it creates the event (mode 0 or 2) or updates
    /// currentEvent (mode 1), then reloads the calendar and resets the form.
    /// </summary>
    public async Task ModifyEvent(int mode)
    {
        image_Loading.SetActive(true);
        await Task.Delay(1);
        // The title needs at least one non-whitespace character.
        if (IF_Summary.text.Where(c => !Char.IsWhiteSpace(c)).ToArray().Length < 1)
        {
            txt_Error.text = LanguageManager.SetText("Titel zu kurz", "Title too short");

            image_Loading.SetActive(false);
            return;
        }
        // A description is required unless the type is Erinnerung, Information or Videokonferenz,
        // or a custom title is in use.
        if (IF_Description.text.Where(c => !Char.IsWhiteSpace(c)).ToArray().Length < 1 && 
            selectedType != EventTypes.Erinnerung && selectedType != EventTypes.Information && 
            selectedType != EventTypes.Videokonferenz && !toggle_UseCustomTitle.isOn)
        {
            txt_Error.text = LanguageManager.SetText("Beschreibung zu kurz", "Description too short");

            image_Loading.SetActive(false);
            return;
        }

        // Rejects the prompt texts that SetSummary and SetUpModificationScreen put into the title
        // field, in either language.
        if(IF_Summary.text == "Enter title" || IF_Summary.text == "Titel eingeben" || 
            IF_Summary.text == "Wähle ein Fach" || IF_Summary.text == "Choose a subject")
        {
            txt_Error.text = LanguageManager.SetText("Gib einen Titel an", "Enter a title"); 

            image_Loading.SetActive(false);
            return;
        }

            string discordLink = string.Empty;

        if (toggle_LinkDiscord.isOn)
        {
            if (IF_DiscordLink_Link.text.Length == 0)
            {
                if (IF_DiscordLink_Channel.text.Length != 18)
                {
                    txt_Error.text = LanguageManager.SetText("Ungültige Channel ID", "Invalid Channel ID");
                    image_Loading.SetActive(false);
                    return;
                }
                if (IF_DiscordLink_Message.text.Length != 18 && IF_DiscordLink_Message.text.Length != 0)
                {
                    txt_Error.text = LanguageManager.SetText("Ungültige Message ID", "Invalid Message ID");
                    image_Loading.SetActive(false);
                    return;

                }
                if (IF_DiscordLink_Message.text.Length != 0 && IF_DiscordLink_Channel.text.Length != 18)
                {
                    txt_Error.text = LanguageManager.SetText("Gib eine Channel ID an", "Specify a Channel ID");
                    image_Loading.SetActive(false);
                    return;
                }
                else
                {
                    // When no message id is given, the link ends with the channel id followed by
                    // "/".
                    discordLink = @"discord://discord.com/channels/YOUR_SERVER_ID/" + IF_DiscordLink_Channel.text + "/" + IF_DiscordLink_Message.text;
                }
            }
            else
            {
                if (!IF_DiscordLink_Link.text.Contains("://discord.com/channels/YOUR_SERVER_ID/"))
                {
                    txt_Error.text = LanguageManager.SetText("Ungültiger Link", "Invalid Link");
                    image_Loading.SetActive(false);
                    return;
                }

                discordLink = IF_DiscordLink_Link.text.Trim().Replace("https", "discord");
            }
        }

        string colorid = string.Empty;

        // Color ids by type: Hausaufgabe 10; LK, KA and TÜ 11; Erinnerung 7; Information 5;
        // Videokonferenz 3. Everything else, including MündlicheLK and None, gets 8, which
        // EventColor shows with the Specific colors.
        if (selectedType == EventTypes.Hausaufgabe)
        {
            colorid = "10";
        }
        else if (selectedType == EventTypes.LK || selectedType == EventTypes.KA || selectedType == EventTypes.TÜ)
        {
            colorid = "11";
        }
        else if (selectedType == EventTypes.Erinnerung)
        {
            colorid = "7";
        }
        else if (selectedType == EventTypes.Information)
        {
            colorid = "5";
        }
        else if (selectedType == EventTypes.Videokonferenz)
        {
            colorid = "3";
        }
        else if(OptionalSubjects().Contains(selectedSubject.ToString()))
        {
            colorid = "8";
        }
        else
        {
            colorid = "8";
        }

        DateTime from = new DateTime();
        DateTime to = new DateTime();

        // int.Parse throws on non-numeric text, and the DateTime constructor throws on an
        // out-of-range part such as month 13 or hour 25. Both are caught here and reported as an
        // invalid time.
        try
        {
            if (toggle_HasTime.isOn)
            {
                from = new DateTime(int.Parse(IF_Date_Year.text), int.Parse(IF_Date_Month.text), int.Parse(IF_Date_Day.text), int.Parse(IF_Time_HourFrom.text), int.Parse(IF_Time_MinuteFrom.text), 0);
                to = new DateTime(int.Parse(IF_Date_Year.text), int.Parse(IF_Date_Month.text), int.Parse(IF_Date_Day.text), int.Parse(IF_Time_HourTo.text), int.Parse(IF_Time_MinuteTo.text), 0);
            }
            else
            {
                // All-day events start and end on the same date. CreateEvent and EditEvent send
                // this as a date string with no time.
                from = new DateTime(int.Parse(IF_Date_Year.text), int.Parse(IF_Date_Month.text), int.Parse(IF_Date_Day.text));
                to = new DateTime(int.Parse(IF_Date_Year.text), int.Parse(IF_Date_Month.text), int.Parse(IF_Date_Day.text));
            }
        }
        catch
        {
            txt_Error.text = LanguageManager.SetText("Ungültige Zeitangabe", "Invalid time specification"); 
            image_Loading.SetActive(false);
            return;
        }

        // An end equal to the start is allowed. Only an end earlier than the start is rejected.
        if (to < from)
        {
            txt_Error.text = LanguageManager.SetText("Eventende kann nicht vor dem Eventstart liegen", "End of the Event cannot be before the start of the Event"); 
            image_Loading.SetActive(false);
            return;
        }


        ExceptionHandledData saved;
        // Only mode 1 updates the existing event, under currentEvent.id. Modes 0 and 2 insert a
        // new event.
        if (mode != 1)
        {
            saved = await Calendar.CreateEvent(new EventData
            {
                summary = IF_Summary.text,
                description = IF_Description.text,
                colorid = colorid,
                start = from,
                end = to,
                discordLink = discordLink,
                hasTime = toggle_HasTime.isOn
            });
        }
        else
        {

            saved = await Calendar.EditEvent(new EventData
            {
                summary = IF_Summary.text,
                description = IF_Description.text,
                colorid = colorid,
                start = from,
                end = to,
                discordLink = discordLink,
                id = currentEvent.id,
                hasTime = toggle_HasTime.isOn
            });
        }
        // The Calendar method has already shown an error screen, so only the loading image is
        // hidden.
        if (saved.exceptionOccured)
        {
            image_Loading.SetActive(false);
            return;
        }







        // The reload uses refresh true, so the change appears immediately. The form is then reset
        // to create defaults.
        await LoadCalendar();

        eventModifificationScreen.SetActive(false);
        SetUpModificationScreen(0);

        image_Loading.SetActive(false);
    }

    /// <summary>
    /// Parameterless overload for UI buttons that uses the mode stored by SetEventModifikation. The
    /// returned task is not awaited.
    /// </summary>
    public void ModifyEvent()
    {
        ModifyEvent(eventModificationMode);

    }

    /// <summary>
    /// Resets the form to create defaults only when the current mode is not 0.
    /// </summary>
    public void ClearEventModificationScreen()
    {
        if (eventModificationMode == 0)
            return;
        SetUpModificationScreen(0);

    }

    /// <summary>
    /// Deletes currentEvent by id alone. On failure, a message is written to txt_Error in addition
    /// to the error screen shown by Calendar.DeleteEvent.
    /// </summary>
    public async Task DeleteEvent()
    {
        image_Loading.SetActive(true);
        await Task.Delay(1);
        try
        {
            if ((await Calendar.DeleteEvent(new EventData { id = currentEvent.id })).exceptionOccured)
                throw new Exception("Event could not be deleted");
        }
        catch
        {
            txt_Error.text = LanguageManager.SetText("Ein Fehler ist aufgetreten. Versuche es später erneut", "Something went wrong. Try again later");
            image_Loading.SetActive(false);
            return;
        }
        // Reloads before closing the detail panel, so the deleted button is gone when the panel
        // closes.
        await LoadCalendar(true);

        InformationScreen.SetActive(false);
        image_Loading.SetActive(false);
    }

    public async void DeleteCalendarEvent()
    {
        await DeleteEvent();
    }

    /// <summary>
    /// Defaults to 0, which is create mode, until SetEventModifikation changes it.
    /// </summary>
    private int eventModificationMode;

    public void SetEventModifikation(int mode)
    {
        eventModificationMode = mode;
    }

    #endregion
    /// <summary>
    /// Static wrapper around the Google Calendar API for one fixed calendarId. Every request builds
    /// its service from the static credential, so Connect must have succeeded first. Write failures
    /// are reported through ExceptionHandler and returned as a flag rather than thrown.
    /// </summary>
    public class Calendar
    {
        /// <summary>
        /// Requests the full read and write calendar scope, which inserting, updating and deleting
        /// need.
        /// </summary>
        private static string[] Scopes = { CalendarService.Scope.Calendar };
        private static string ApplicationName = "Google Calendar API .NET Quickstart";

        /// <summary>
        /// Null until Connect succeeds.
        /// </summary>
        private static UserCredential credential;
        private static string calendarId = "YOUR_CALENDAR_ID@group.calendar.google.com";


        /// <summary>
        /// Builds a new CalendarService on each call, using the credential current at that moment.
        /// </summary>
        public static CalendarService GetService()
        {

            return new CalendarService(new BaseClientService.Initializer()
            {
                HttpClientInitializer = credential,
                ApplicationName = ApplicationName,
            });
        }

        /// <summary>
        /// Events with no time become all-day events through Date strings. Timed events use
        /// DateTime. The Discord link is stored in the event's Location. Execute runs the insert
        /// synchronously, and any exception is turned into an error screen and a set flag.
        /// </summary>
        public static async Task<ExceptionHandledData> CreateEvent(EventData evData)
        {
            
            try
            {
                var service = GetService();

                await Task.Delay(1);

                Event newEvent = new Event();


                if (!evData.hasTime)
                {

                    newEvent.Start = new EventDateTime { Date = ConvertFromDatetime(evData.start) };

                    newEvent.End = new EventDateTime { Date = ConvertFromDatetime(evData.end) };

                }
                else
                {

                    newEvent.Start = new EventDateTime { DateTime = evData.start };

                    newEvent.End = new EventDateTime { DateTime = evData.end };

                }

                newEvent.Summary = evData.summary;
                newEvent.Description = evData.description;
                newEvent.ColorId = evData.colorid;
                newEvent.Location = evData.discordLink;

                var request = service.Events.Insert(newEvent, calendarId);

                request.Execute();


                return new ExceptionHandledData();

            }
            catch (Exception ex)
            {
                ExceptionHandler.ShowErrorScreen(new ExceptionData
                {
                    infoTitle = LanguageManager.SetText("Event konnte nicht erstellt werden", "Event could not be created"),
                    infoMessage = LanguageManager.SetText("Ein Fehler ist aufgetreten. Überprüfe deine Internetverbindung oder versuche es später erneut.\n" +
                                            "Falls das Problem weiterhin auftreten sollte, lösche deine SchulKalenderdaten oder kontaktiere die Entwickler.", "An error occured. Check your internet connection and try again later.\n" +
                                            " If the error persists, try deleting your SchoolCalendar data or contact the developers."),
                    exceptionMessage = ex.Message
                });

                return new ExceptionHandledData { exceptionOccured = true };
            }

            
        }

        /// <summary>
        /// Builds the event again from the form data and sends it with Update under the stored id.
        /// Update sends the whole resource built here rather than a patch. Errors are handled the
        /// same way as in CreateEvent.
        /// </summary>
        public static async Task<ExceptionHandledData> EditEvent(EventData evData)
        {

            try
            {
                await Task.Delay(1);

                var service = GetService();
                EventDateTime from, to;
                if (!evData.hasTime)
                {

                    from = new EventDateTime { Date = ConvertFromDatetime(evData.start) };

                    to = new EventDateTime { Date = ConvertFromDatetime(evData.end) };

                }
                else
                {

                    from = new EventDateTime { DateTime = evData.start };

                    to = new EventDateTime { DateTime = evData.end };

                }


                var newEvent = new Event
                {
                    Summary = evData.summary,
                    Description = evData.description,
                    Start = from,
                    End = to,
                    ColorId = evData.colorid,
                    Location = evData.discordLink
                };
                var request = service.Events.Update(newEvent, calendarId, evData.id);
                request.Execute();

                return new ExceptionHandledData();
            }
            catch (Exception ex)
            {
                ExceptionHandler.ShowErrorScreen(new ExceptionData
                {
                    infoTitle = LanguageManager.SetText("Änderungen konnten nicht gespeichert werden", "Changes could not be saved"),
                    infoMessage = LanguageManager.SetText("Ein Fehler ist aufgetreten. Überprüfe deine Internetverbindung oder versuche es später erneut.\n" +
                                            "Falls das Problem weiterhin auftreten sollte, lösche deine SchulKalenderdaten oder kontaktiere die Entwickler.", "An error occured. Check your internet connection and try again later.\n" +
                                            " If the error persists, try deleting your SchoolCalendar data or contact the developers."),
                    exceptionMessage = ex.Message
                });

                return new ExceptionHandledData { exceptionOccured = true };
            }
        }

        /// <summary>
        /// Only evData.id is read. The event is removed from the fixed calendar.
        /// </summary>
        public static async Task<ExceptionHandledData> DeleteEvent(EventData evData)
        {

            try
            {
                await Task.Delay(1);

                var service = GetService();

                var request = service.Events.Delete(calendarId, evData.id);
                request.Execute();

                return new ExceptionHandledData();
            }
            catch (Exception ex)
            {
                ExceptionHandler.ShowErrorScreen(new ExceptionData
                {
                    infoTitle = LanguageManager.SetText("Event konnte nicht gelöscht werden", "Event could not be deleted"),
                    infoMessage = LanguageManager.SetText("Ein Fehler ist aufgetreten. Überprüfe deine Internetverbindung oder versuche es später erneut.\n" +
                                            "Falls das Problem weiterhin auftreten sollte, lösche deine SchulKalenderdaten oder kontaktiere die Entwickler.", "An error occured. Check your internet connection and try again later.\n" +
                                            " If the error persists, try deleting your SchoolCalendar data or contact the developers."),
                    exceptionMessage = ex.Message
                });

                return new ExceptionHandledData { exceptionOccured = true };
            }
        }

        /// <summary>
        /// Opens the calendar web view in the system's default handler for the URL.
        /// </summary>
        public static void OpenInWeb()
        {
            System.Diagnostics.Process.Start(@"https://calendar.google.com/calendar/u/0/r");
        }

        /// <summary>
        /// Loads the client secrets and obtains a user credential. The token is cached in a
        /// FileDataStore folder called "SchoolCalendarData.json", and with fullPath true this path
        /// is relative to the working directory. If no token is cached, authorization goes through
        /// the browser. Failures only show an error screen and leave credential as it was.
        /// </summary>
        public static async Task Connect()
        {
            try
            {
                await Task.Delay(1);

                using (var stream = new FileStream(credentialsFPath(), FileMode.Open, FileAccess.Read))
                {
                    string credPath = "SchoolCalendarData.json";

                    credential = await GoogleWebAuthorizationBroker.AuthorizeAsync(
                        GoogleClientSecrets.Load(stream).Secrets,
                        Scopes,
                        "user",
                        CancellationToken.None,
                        new FileDataStore(credPath, true));
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ShowErrorScreen(new ExceptionData
                {
                    infoTitle = LanguageManager.SetText("Verbindung mit Google OAuth2 fehlgeschlagen", "Connecting to Google OAuth2 failed"),
                infoMessage = LanguageManager.SetText("Ein Fehler ist aufgetreten. Überprüfe deine Internetverbindung oder versuche es später erneut.\n" +
                                        "Falls das Problem weiterhin auftreten sollte, lösche deine SchulKalenderdaten oder kontaktiere die Entwickler.", "An error occured. Check your internet connection and try again later.\n" +
                                        " If the error persists, try deleting your SchoolCalendar data or contact the developers."),
                    exceptionMessage = ex.Message
                });
            }
        }

        /// <summary>
        /// Lists events from now until today plus 30 days, with recurring events expanded into
        /// single instances and sorted by start time, up to 100 results. The result is stored in
        /// currentEvents as well as returned. On failure, it returns null with the flag set and
        /// leaves currentEvents unchanged.
        /// </summary>
        public static async Task<(Events, ExceptionHandledData)> GetEvents()
        {

            try
            {
                // Create Google Calendar API service.
                await Task.Delay(1);

                var service = new CalendarService(new BaseClientService.Initializer()
                {
                    HttpClientInitializer = credential,
                    ApplicationName = ApplicationName,
                });

                // Define parameters of request.
                EventsResource.ListRequest request = service.Events.List(calendarId);

                request.TimeMin = DateTime.Now;
                request.TimeMax = DateTime.Today.AddDays(30);
                request.ShowDeleted = false;
                // The API accepts ordering by start time only for expanded single events, so these
                // two settings go together.
                request.SingleEvents = true;
                request.MaxResults = 100;
                request.OrderBy = EventsResource.ListRequest.OrderByEnum.StartTime;

                // List events.
                CalendarManager.currentEvents = request.Execute();
                return (CalendarManager.currentEvents, new ExceptionHandledData());
            }
            catch (Exception ex)
            {
                ExceptionHandler.ShowErrorScreen(new ExceptionData
                {
                    infoTitle = LanguageManager.SetText("Events konnten nicht geladen werden", "Events could not be loaded"),
                    infoMessage = LanguageManager.SetText("Ein Fehler ist aufgetreten. Überprüfe deine Internetverbindung oder versuche es später erneut.\n" +
                                            "Falls das Problem weiterhin auftreten sollte, lösche deine SchulKalenderdaten oder kontaktiere die Entwickler.", "An error occured. Check your internet connection and try again later.\n" +
                                            " If the error persists, try deleting your SchoolCalendar data or contact the developers."),
                    exceptionMessage = ex.Message
                });

                return (null, new ExceptionHandledData { exceptionOccured = true });
            }

        }

        /// <summary>
        /// Deletes the cached token folder recursively, so the next Connect has to authorize again.
        /// Directory.Delete throws if the folder does not exist.
        /// </summary>
        public static async Task DeleteCalendarData()
        {
            await Task.Delay(1);
            using (var stream = new FileStream(credentialsFPath(), FileMode.Open, FileAccess.Read))
            {

                Directory.Delete("SchoolCalendarData.json", true);
            }
        }

        /// <summary>
        /// Reports whether the cached token folder exists. Opening the credentials file first makes
        /// this throw when that file is missing.
        /// </summary>
        public static bool CalendarDataExist()
        {
            using (var stream = new FileStream(credentialsFPath(), FileMode.Open, FileAccess.Read))
            {

                return Directory.Exists("SchoolCalendarData.json");

            }
        }

        /// <summary>
        /// Opens the event's web link only if it parses as an http or https URI.
        /// </summary>
        public static void OpenEventInWeb()
        {
            OpenLink(currentEvent.link, Uri.UriSchemeHttps, Uri.UriSchemeHttp);
        }
        /// <summary>
        /// Opens the stored Discord link only if its scheme is "discord" or https.
        /// </summary>
        public static void OpenEventDiscordLink()
        {
            OpenLink(currentEvent.discordLink, "discord", Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Starts the link only when it parses as an absolute URI whose scheme is in the list,
        /// compared without regard to case. A null link or any other scheme does nothing.
        /// </summary>
        private static void OpenLink(string link, params string[] schemes)
        {
            if (Uri.TryCreate(link, UriKind.Absolute, out Uri uri) &&
                schemes.Contains(uri.Scheme, StringComparer.OrdinalIgnoreCase))
            {
                System.Diagnostics.Process.Start(uri.AbsoluteUri);
            }
        }



        #region Extensions

        /// <summary>
        /// Splits year-month-day on '-', with or without zero padding. A string with fewer than
        /// three parts or non-numeric parts throws.
        /// </summary>
        public static DateTime ConvertToDateTime(string date)
        {
            var datetime = date.Split('-');
            return new DateTime(int.Parse(datetime[0]), int.Parse(datetime[1]), int.Parse(datetime[2]));
        }
        /// <summary>
        /// Two-digit hour and minute, for example 9:05 gives "09:05".
        /// </summary>
        public static string ConvertToTime(DateTime dateTime)
        {
            return $"{dateTime.Hour:00}:{dateTime.Minute:00}";
        }

        /// <summary>
        /// Zero-padded year-month-day, the same form the API uses for all-day Start.Date.
        /// LoadCalendar's header check depends on this padding matching. Returns null for a missing
        /// value.
        /// </summary>
        public static string ConvertFromDatetime(DateTime? date)
        {
            if (!date.HasValue)
                return null;
            return $"{date.Value.Year:0000}-{date.Value.Month:00}-{date.Value.Day:00}";
        }

        /// <summary>
        /// Uses the date string when one is given, otherwise the date part of dateT, which throws
        /// if both are null. Today and tomorrow get a label, and other days get the English weekday
        /// name. In deutsch mode, the English weekday names are then replaced. The date part uses
        /// the current culture's short date format.
        /// </summary>
        public static string SetDate(string date = null, DateTime? dateT = null)
        {
            DateTime parsedDate = new DateTime();

            if (date == null)
            {
                parsedDate = dateT.Value.Date;
            }
            else
            {
                parsedDate = ConvertToDateTime(date);
            }
            string eventDate = string.Empty;
            if (parsedDate.Date == DateTime.Today)
            {
                eventDate = LanguageManager.SetText("Heute", "Today") + ", " + parsedDate.ToShortDateString();
            }
            else if (parsedDate.Date == DateTime.Today.AddDays(1))
            {
                eventDate = LanguageManager.SetText("Morgen", "Tomorrow") + ", " + parsedDate.ToShortDateString();
            }
            else
            {
                eventDate = parsedDate.DayOfWeek.ToString() + ", " + parsedDate.ToShortDateString();
            }

            if (AccountManager.userData.language == AccountManager.Languages.deutsch)
            {
                eventDate = eventDate.Replace("Monday", "Montag");
                eventDate = eventDate.Replace("Tuesday", "Dienstag");
                eventDate = eventDate.Replace("Wednesday", "Mittwoch");
                eventDate = eventDate.Replace("Thursday", "Donnerstag");
                eventDate = eventDate.Replace("Friday", "Freitag");
                eventDate = eventDate.Replace("Saturday", "Samstag");
                eventDate = eventDate.Replace("Sunday", "Sonntag");
            }


            return eventDate;
        }

        /// <summary>
        /// Copies the text and appends a newline after the first whitespace once more than 45
        /// characters have passed since the last break, keeping the whitespace itself. The result,
        /// with those newlines counted, is cut to 199 characters plus "..." when it is longer than
        /// 200. For example, a 250-character result comes back as 202 characters.
        /// </summary>
        public static string SetEventDescription(string description)
        {
            string eventDescription = string.Empty;
            int i = 0;
            foreach (char item in description.ToCharArray())
            {
                eventDescription += item.ToString();
                if (i > 45 && char.IsWhiteSpace(item))
                {
                    eventDescription += "\n";
                    i = 0;
                }
                i++;
            }
            if (eventDescription.Length > 200)
            {
                eventDescription = eventDescription.Remove(199) + "...";
            }
            return eventDescription;
        }

        /// <summary>
        /// Returns the EventData attached to the button's CalendarEvent component, the same object
        /// stored at build time.
        /// </summary>
        public static EventData ConvertToEventData(CalendarEvent ev)
        {
            return ev.eventData;
        }

        #endregion
    }
}
