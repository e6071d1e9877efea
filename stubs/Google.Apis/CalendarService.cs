// Stand-in for the calendar client and its server: keeps the events of each calendar in a JSON file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Services;
using Newtonsoft.Json;

namespace Google.Apis.Calendar.v3
{
    public class CalendarService : BaseClientService
    {
        public static string ServerFolder { get; } = "CalendarServer";

        public EventsResource Events { get; }

        public CalendarService(Initializer initializer)
        {
            Events = new EventsResource(initializer.HttpClientInitializer as UserCredential);
        }

        public static class Scope
        {
            public const string Calendar = "https://www.googleapis.com/auth/calendar";
        }
    }

    public class EventsResource
    {
        private readonly UserCredential credential;

        internal EventsResource(UserCredential credential) => this.credential = credential;

        public Request<Event> Insert(Event body, string calendarId) => new Request<Event>(() => Run(calendarId, events =>
        {
            string id = Guid.NewGuid().ToString("N");
            var ev = CopyFields(body, new Event { Id = id, Created = DateTime.Now, Creator = new Event.CreatorData { Email = credential.Email },
                HtmlLink = "https://calendar.google.com/calendar/event?eid=" + id });
            events.Add(ev);
            return ev;
        }));

        public Request<Event> Update(Event body, string calendarId, string eventId) =>
            new Request<Event>(() => Run(calendarId, events => CopyFields(body, Find(events, eventId))));

        public Request<string> Delete(string calendarId, string eventId) =>
            new Request<string>(() => Run(calendarId, events => { events.Remove(Find(events, eventId)); return ""; }));

        public ListRequest List(string calendarId) => new ListRequest(() => Run(calendarId, events => events, false));

        private static Event CopyFields(Event from, Event to)
        {
            // The server leaves out empty texts.
            to.Summary = from.Summary;
            to.Description = from.Description == "" ? null : from.Description;
            to.Start = from.Start;
            to.End = from.End;
            to.ColorId = from.ColorId;
            to.Location = from.Location == "" ? null : from.Location;
            return to;
        }

        private static Event Find(List<Event> events, string eventId) => events.FirstOrDefault(e => e.Id == eventId)
            ?? throw new InvalidOperationException("404 Not Found: no event with id " + eventId);

        // Loads the calendar's events, runs the action on them and saves them again when asked.
        private T Run<T>(string calendarId, Func<List<Event>, T> action, bool save = true)
        {
            if (credential?.Email == null)
                throw new UnauthorizedAccessException("401 Unauthorized: Login Required");
            string file = Path.Combine(CalendarService.ServerFolder, calendarId + ".json");
            var events = File.Exists(file) ? JsonConvert.DeserializeObject<List<Event>>(File.ReadAllText(file)) : new List<Event>();
            T result = action(events);
            if (save)
            {
                Directory.CreateDirectory(CalendarService.ServerFolder);
                File.WriteAllText(file, JsonConvert.SerializeObject(events, Formatting.Indented));
            }
            return result;
        }

        public class Request<T>
        {
            private readonly Func<T> execute;

            internal Request(Func<T> execute) => this.execute = execute;

            public T Execute() => execute();
        }

        public class ListRequest
        {
            public enum OrderByEnum { StartTime }

            public DateTime? TimeMin { get; set; }
            public DateTime? TimeMax { get; set; }
            public bool? ShowDeleted { get; set; }
            public bool? SingleEvents { get; set; }
            public int? MaxResults { get; set; }
            public OrderByEnum? OrderBy { get; set; }

            private readonly Func<List<Event>> load;

            internal ListRequest(Func<List<Event>> load) => this.load = load;

            /// <summary>
            /// Always sorts by start and ignores OrderBy, SingleEvents and ShowDeleted. Delete here
            /// removes an event outright, while the service keeps it as cancelled for ShowDeleted.
            /// TimeMin here tests the start, whereas the real API compares an event's end, so an
            /// event already running at TimeMin is left out here but returned by the service.
            /// </summary>
            public Events Execute() =>
                new Events { Items = load().Where(InRange).OrderBy(Start).Take(MaxResults ?? int.MaxValue).ToList() };

            // An all-day event starts at midnight of its date; it counts from TimeMin's date on.
            private bool InRange(Event e) =>
                (!TimeMin.HasValue || Start(e) >= (e.Start.Date != null ? TimeMin.Value.Date : TimeMin.Value))
                && (!TimeMax.HasValue || Start(e) < TimeMax.Value);

            private static DateTime Start(Event e) => e.Start.Date != null
                ? DateTime.ParseExact(e.Start.Date, "yyyy-MM-dd", CultureInfo.InvariantCulture)
                : e.Start.DateTime.Value;
        }
    }
}
