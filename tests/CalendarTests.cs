/*
 * Drives the calendar screen end to end. Each test writes user data and, by default, client
 * credentials into the test folder, then builds the scene. Events are created straight through
 * CalendarManager.Calendar, and a refresh then rebuilds the list from
 * CalendarManager.currentEvents. The form tests call SetEventModifikation, SetUpModificationScreen
 * and ModifyEvent in that order, and read txt_Error to see which check stopped a save.
 * Engine.Settle follows each call that starts asynchronous work, so the assertions see the
 * finished result.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CalendarTests : SceneTest
{
    /// <summary>
    /// Set by Open, which every test calls before using it.
    /// </summary>
    CalendarManager calendar;

    /// <summary>
    /// Permission state 2 is the class level, which SettingsTests shows enabling the school
    /// calendar button. The done list is stored as given, so it can hold an id that matches no
    /// event, as the first test does with "gone".
    /// </summary>
    void Open(int language = 1, bool credentials = true, params string[] done)
    {
        WriteUserData(new { username = "Mia", klasse = "7b", language, permissionState = 2, calendarEventsDone = done });
        // Without this file the connection fails; WithoutCredentialsSignInAndLoadingFail leaves it
        // out to reach the error screens.
        if (credentials) File.WriteAllText(CalendarManager.credentialsFPath(), "{\"installed\":{\"client_id\":\"id\",\"client_secret\":\"secret\"}}");
        // Clearing the cached credential makes the scene connect again with this test's files
        // instead of reusing a connection from an earlier test.
        SignOut();
        Start();
        calendar = scene.Get<CalendarManager>();
        scene.Get<MainManager>().schoolcalendarScreen.SetActive(true);
        Refresh();
    }

    static void SignOut()
    {
        // The field is private and static, so it is reached by reflection with a null target.
        // EditDuplicateAndDelete also calls this partway through, after which a save fails.
        typeof(CalendarManager.Calendar).GetField("credential", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    void Refresh()
    {
        // True forces a reload; the end of the first test shows that false, right after a refresh,
        // leaves currentEvents as they were.
        calendar.RefreshCalendar(true);
        Engine.Settle();
    }

    // Waits as the frame loop runs, which finishes what the task awaits.
    static void Wait(System.Threading.Tasks.Task task)
    {
        while (!task.IsCompleted) Engine.Frame();
    }

    /// <summary>
    /// Goes around the form, so none of its field checks run. A timed event lasts one hour and an
    /// all-day one ends on its start, e.g. a start at 09:00 gives "09:00 - 10:00", as the first
    /// test checks.
    /// </summary>
    static void Add(string summary, DateTime start, bool hasTime = false, string colorid = "10", string link = null, string description = "")
    {
        Wait(CalendarManager.Calendar.CreateEvent(new EventData { summary = summary, description = description, colorid = colorid, start = start,
            end = hasTime ? start.AddHours(1) : start, hasTime = hasTime, discordLink = link }));
    }

    /// <summary>
    /// One button per listed event, in list order.
    /// </summary>
    static Button[] Buttons() { return Scene.Find("scrollRect").GetComponentsInChildren<Button>(); }
    static string[] Events() { return CalendarManager.currentEvents.Items.Select(e => e.Summary).ToArray(); }
    static string Text(Button b, string name) { return b.GetComponentsInChildren<TMP_Text>().First(t => t.name == name).text; }

    [Theory]
    [InlineData(1, "Today", "Tomorrow", "Sunday Monday Tuesday Wednesday Thursday Friday Saturday")]
    [InlineData(0, "Heute", "Morgen", "Sonntag Montag Dienstag Mittwoch Donnerstag Freitag Samstag")]
    public void LoadListsEventsUnderDateHeadings(int language, string today, string tomorrow, string weekdays)
    {
        // Language 1 is English and 0 German, matching the heading words in the two rows.
        Open(language, true, "gone");
        Add("Heute", DateTime.Today, colorid: "11");
        Add("Morgen", DateTime.Today.AddDays(1).AddHours(9), true, "3", description: "Link");
        // Five events on one day need a second row, since a row holds at most four buttons.
        for (int i = 0; i < 5; i++) Add("Später " + i, DateTime.Today.AddDays(3));
        // Forty days ahead is past what is listed: the seven buttons are the two single events
        // plus the five on day three.
        Add("Zu spät", DateTime.Today.AddDays(40));
        Refresh();
        // Turning the toggle off before opening the first event makes the later switch to on a
        // change of value, which marks the opened event as done.
        calendar.toggle_EventIsDone.isOn = false;
        Buttons().First().onClick.Invoke();
        calendar.toggle_EventIsDone.isOn = true;
        Refresh();

        DateTime later = DateTime.Today.AddDays(3);
        // DayOfWeek counts from Sunday as 0, which is why both weekday lists start with Sunday.
        // Days beyond tomorrow are headed by their weekday name.
        Assert.Equal(new[] { today + ", " + DateTime.Today.ToShortDateString(), tomorrow + ", " + DateTime.Today.AddDays(1).ToShortDateString(),
            weekdays.Split(' ')[(int)later.DayOfWeek] + ", " + later.ToShortDateString() },
            Scene.Find("scrollRect").GetComponentsInChildren<TMP_Text>().Where(t => t.name == "txt_Date").Select(t => t.text));
        Button[] buttons = Buttons();
        Assert.Equal(7, buttons.Length);
        Assert.All(Scene.Find("scrollRect").GetComponentsInChildren<HorizontalLayoutGroup>(), row => Assert.True(row.GetComponentsInChildren<Button>().Length <= 4));
        Assert.Equal("Heute", Text(buttons[0], "Summary"));
        // Half alpha is how a done event is drawn.
        Assert.Equal(0.5f, buttons[0].image.color.a);
        // Color id 3 maps to the video conference color.
        Assert.Equal(calendar.colorVideokonferenz, buttons[1].image.color);
        Assert.Equal("09:00 - 10:00\nLink", Text(buttons[1], "Description"));
        // Only the id just marked remains, because "gone" matched no event and has dropped out of
        // the stored list.
        Assert.Equal(new[] { CalendarManager.currentEvents.Items[0].Id }, AccountManager.UserData.Get().calendarEventsDone);

        Add("Neu", DateTime.Today.AddDays(2));
        calendar.RefreshCalendar(false);
        Engine.Settle();
        // Neu exists on the calendar, yet the list stays unchanged because this refresh did not
        // reload.
        Assert.DoesNotContain("Neu", Events());
    }

    [Fact]
    public void WithoutCredentialsSignInAndLoadingFail()
    {
        // With no credentials file the load in Open already fails: there are no buttons, the
        // connection error screen is shown and the loading image is hidden.
        Open(1, false);
        Assert.Empty(Buttons());
        Assert.True(calendar.ConnectionErrorScreen.activeSelf);
        Assert.False(Shown("image_Loading"));
        // Calling Connect and GetEvents directly shows that each writes its own failure title into
        // the shared info text.
        Wait(CalendarManager.Calendar.Connect());
        Assert.Equal("Connecting to Google OAuth2 failed", Find<TMP_Text>("txt_infoTitle").text);
        Wait(CalendarManager.Calendar.GetEvents());
        Assert.Equal("Events could not be loaded", Find<TMP_Text>("txt_infoTitle").text);
    }

    [Fact]
    public void EventDetailsAndDoneMark()
    {
        Open();
        // This event has color id 11, a time and a Discord link; the second has neither a link nor
        // a description.
        Add("Mathematik Test", DateTime.Today.AddDays(1).AddHours(8), true, "11", "discord://discord.com/channels/YOUR_SERVER_ID/1/2", "Kapitel 3");
        Add("Erinnerung", DateTime.Today.AddDays(2), colorid: "7");
        Refresh();
        Buttons()[0].onClick.Invoke();
        Assert.True(Shown("calendar_EventInformationScreen"));
        Assert.False(Shown("errorScreen"));
        Assert.Equal("Mathematik Test", calendar.txt_Summary.text);
        Assert.Equal("Kapitel 3", calendar.txt_Description.text);
        Assert.Equal("Tomorrow, " + DateTime.Today.AddDays(1).ToShortDateString() + "\n08:00 - 09:00", calendar.txt_DateTime.text);
        // The event was created in this run, so the creator is the local account name and the
        // created date is today.
        Assert.Equal(Environment.UserName, calendar.txt_Creator.text);
        Assert.Equal(DateTime.Today.ToShortDateString(), calendar.txt_Created.text);
        Assert.True(calendar.Group_DiscordLink.activeSelf && calendar.Group_Description.activeSelf);

        // The toggle writes straight to the stored user data. It adds the open event's id when on
        // and removes it when off.
        calendar.toggle_EventIsDone.isOn = true;
        Assert.Equal(new[] { CalendarManager.currentEvents.Items[0].Id }, AccountManager.UserData.Get().calendarEventsDone);
        calendar.toggle_EventIsDone.isOn = false;
        Assert.Empty(AccountManager.UserData.Get().calendarEventsDone);

        Buttons()[1].onClick.Invoke();
        // Opening an event with no link and an empty description hides both groups, so they do not
        // keep the previous event's state.
        Assert.False(calendar.Group_DiscordLink.activeSelf || calendar.Group_Description.activeSelf);
    }

    /// <summary>
    /// Mode 0 creates, 1 edits the open event and 2 duplicates it, as the tests below show. Both
    /// calls run, in this order, before each save.
    /// </summary>
    void Form(int mode)
    {
        calendar.SetEventModifikation(mode);
        calendar.SetUpModificationScreen(mode);
    }

    /// <summary>
    /// Returns the error line; an empty string means the save went through.
    /// </summary>
    string Save()
    {
        calendar.ModifyEvent();
        Engine.Settle();
        return calendar.txt_Error.text;
    }

    [Fact]
    public void CreateChecksEveryField()
    {
        Open();
        Form(0);
        // A fresh form shows the prompt text as its title and tomorrow's day in the date field.
        Assert.Equal("Choose a subject", calendar.IF_Summary.text);
        Assert.Equal(DateTime.Today.AddDays(1).Day.ToString(), calendar.IF_Date_Day.text);
        calendar.IF_Summary.Type(" ");
        // A lone space counts as too short.
        Assert.Equal("Title too short", Save());
        calendar.SelectSubject("Mathematik");
        calendar.SelectType("Hausaufgabe");
        // Choosing a subject and a type builds the title from both.
        Assert.Equal("Mathematik Hausaufgabe", calendar.IF_Summary.text);
        Assert.Equal("Description too short", Save());
        calendar.IF_Description.Type("Seite 5");
        // Typing the prompt text back in is caught separately from a title that is too short.
        calendar.IF_Summary.Type("Choose a subject");
        Assert.Equal("Enter a title", Save());
        // Choosing the type again rebuilds the title, so the next error comes from the Discord
        // fields.
        calendar.SelectType("Hausaufgabe");
        calendar.toggle_LinkDiscord.isOn = true;
        Assert.Equal("Invalid Channel ID", Save());
        // Eighteen digits pass as a channel ID, while two digits fail as a message ID.
        calendar.IF_DiscordLink_Channel.Type("123456789012345678");
        calendar.IF_DiscordLink_Message.Type("12");
        Assert.Equal("Invalid Message ID", Save());
        // Once the link field has text, the error turns to the link even though the message ID
        // still has two digits.
        calendar.IF_DiscordLink_Link.Type("https://example.org/channels/1");
        Assert.Equal("Invalid Link", Save());
        calendar.toggle_LinkDiscord.isOn = false;
        // The 31st of February is rejected; setting the month to 3 then makes the date valid.
        calendar.IF_Date_Day.Type("31");
        calendar.IF_Date_Month.Type("2");
        Assert.Equal("Invalid time specification", Save());
        calendar.IF_Date_Month.Type("3");
        // Choosing a video conference switches timed mode on.
        calendar.SelectType("Videokonferenz");
        Assert.True(calendar.toggle_HasTime.isOn);
        calendar.IF_Time_HourFrom.Type("10"); calendar.IF_Time_MinuteFrom.Type("00");
        calendar.IF_Time_HourTo.Type("9"); calendar.IF_Time_MinuteTo.Type("00");
        Assert.Equal("End of the Event cannot be before the start of the Event", Save());
        // None of the failed saves stored an event.
        Assert.Empty(Events());

        calendar.SelectType("Hausaufgabe");
        // The day, month and year are all set to tomorrow, since the form still holds the earlier
        // values.
        calendar.IF_Date_Day.Type(DateTime.Today.AddDays(1).Day.ToString());
        calendar.IF_Date_Month.Type(DateTime.Today.AddDays(1).Month.ToString());
        calendar.IF_Date_Year.Type(DateTime.Today.AddDays(1).Year.ToString());
        Assert.Equal("", Save());
        var stored = CalendarManager.currentEvents.Items.Single();
        // Homework gets color id 10 and, being all-day, a Start with only a yyyy-MM-dd date.
        Assert.Equal(new[] { "Mathematik Hausaufgabe", "10", DateTime.Today.AddDays(1).ToString("yyyy-MM-dd") }, new[] { stored.Summary, stored.ColorId, stored.Start.Date });
        Assert.Single(Buttons());

        Form(0);
        calendar.SelectType("Videokonferenz");
        calendar.IF_Time_HourFrom.Type("10"); calendar.IF_Time_MinuteFrom.Type("00");
        calendar.IF_Time_HourTo.Type("11"); calendar.IF_Time_MinuteTo.Type("00");
        Save();
        // A video conference gets color id 3 and a Start with a time of day.
        Assert.Equal("3", CalendarManager.currentEvents.Items.Last().ColorId);
        Assert.True(CalendarManager.currentEvents.Items.Last().Start.DateTime.HasValue);

        // Choosing Information asks for a free title and turns the custom title toggle on.
        calendar.SelectType("Information");
        Assert.Equal("Enter title", calendar.IF_Summary.text);
        Assert.True(calendar.toggle_UseCustomTitle.isOn);
    }

    [Fact]
    public void EditDuplicateAndDelete()
    {
        Open();
        Add("Deutsch KA", DateTime.Today.AddDays(2), colorid: "11", description: "Gedichte");
        Refresh();
        // Kept to check that editing changes this event rather than adding one, and that the
        // duplicate leaves it in place.
        string id = CalendarManager.currentEvents.Items[0].Id;
        Buttons()[0].onClick.Invoke();
        Form(1);
        Assert.Equal("Edit", calendar.txt_title.text);
        Assert.Equal("Deutsch KA", calendar.IF_Summary.text);
        Assert.Equal("Gedichte", calendar.IF_Description.text);
        calendar.IF_Description.Type("Balladen");
        Save();
        Assert.Equal(new[] { id }, CalendarManager.currentEvents.Items.Select(e => e.Id));
        Assert.Equal("Balladen", CalendarManager.currentEvents.Items[0].Description);

        Buttons()[0].onClick.Invoke();
        Form(2);
        Save();
        // Duplicating adds a second event with the same summary while the original id stays in the
        // list.
        Assert.Equal(new[] { "Deutsch KA", "Deutsch KA" }, Events());
        Assert.Contains(id, CalendarManager.currentEvents.Items.Select(e => e.Id));

        Buttons()[0].onClick.Invoke();
        // DeleteCalendarEvent takes no argument; the event opened by the click just before is the
        // one removed, and its details screen closes.
        calendar.DeleteCalendarEvent();
        Engine.Settle();
        Assert.Single(Events());
        Assert.Single(Buttons());
        Assert.False(Shown("calendar_EventInformationScreen"));

        // a failed save keeps the form
        SignOut();
        Buttons()[0].onClick.Invoke();
        Form(1);
        // The screen is switched on here so the check below can see that it stays on after the
        // failed save.
        calendar.eventModifificationScreen.SetActive(true);
        calendar.IF_Description.Type("Sonette");
        Save();
        Assert.True(Shown("calendar_NewEventScreen"));
        Assert.Equal("Sonette", calendar.IF_Description.text);
        Assert.Equal("Changes could not be saved", Find<TMP_Text>("txt_infoTitle").text);
    }

    [Fact]
    public void LinksOnlyPassNamedSchemes()
    {
        Open();
        Add("A", DateTime.Today.AddDays(1), link: "discord://discord.com/channels/YOUR_SERVER_ID/1/2");
        Add("B", DateTime.Today.AddDays(2), link: "file:///etc/passwd");
        Refresh();
        // Mono on Linux has no handler for an address: a passed link gets as far as Process.Start.
        Assert.IsType<Win32Exception>(Record.Exception(() => CalendarManager.OpenInWeb()));
        Buttons()[0].onClick.Invoke();
        Assert.IsType<Win32Exception>(Record.Exception(() => CalendarManager.OpenEventDiscordLink()));
        Assert.IsType<Win32Exception>(Record.Exception(() => CalendarManager.OpenEventInWeb()));
        Buttons()[1].onClick.Invoke();
        // The file link is not handed on, so no exception escapes, unlike the Discord link of
        // event A.
        Assert.Null(Record.Exception(() => CalendarManager.OpenEventDiscordLink()));
    }

    [Fact]
    public void CalendarDataCanBeDeleted()
    {
        Open();
        Add("A", DateTime.Today.AddDays(1));
        // Creating an event leaves calendar data behind.
        Assert.True(CalendarManager.Calendar.CalendarDataExist());
        Wait(CalendarManager.Calendar.DeleteCalendarData());
        Assert.False(CalendarManager.Calendar.CalendarDataExist());
        // Deleting the data does not delete events: a refresh still lists A.
        Refresh();
        Assert.Equal(new[] { "A" }, Events());
    }
}
