// Stand-in for the calendar's data types: an event, its start or end, and a list of events.
using System;
using System.Collections.Generic;

namespace Google.Apis.Calendar.v3.Data
{
    public class Event
    {
        public string Id { get; set; }
        public string Summary { get; set; }
        public string Description { get; set; }
        public string ColorId { get; set; }
        public string Location { get; set; }
        public string HtmlLink { get; set; }
        public EventDateTime Start { get; set; }
        public EventDateTime End { get; set; }
        public CreatorData Creator { get; set; }
        public DateTime? Created { get; set; }

        public class CreatorData
        {
            public string DisplayName { get; set; }
            public string Email { get; set; }
        }
    }

    public class EventDateTime
    {
        // "yyyy-MM-dd" for an all-day event
        public string Date { get; set; }
        public DateTime? DateTime { get; set; }
    }

    public class Events
    {
        public IList<Event> Items { get; set; }
    }
}
