/*
 * Builds EventData records, plain holders for one calendar event's fields, turning date strings
 * into DateTime values when no exact time is given.
 */
using System;
using System.Collections.Generic;
using Google.Apis.Calendar.v3.Data;
using UnityEngine;

public class CalendarEvent : MonoBehaviour
{
    public EventData eventData;
    /// <summary>
    /// When a DateTime is null, the matching date string is parsed by
    /// CalendarManager.Calendar.ConvertToDateTime instead. hasTime depends only on whether the
    /// start had a DateTime.
    /// </summary>
    public static EventData NewEvent(string id, string summary, string description, string colorid, string startDate, DateTime? startDateTime, string endDate, DateTime? endDateTime, Event.CreatorData creator, DateTime? created, string link, string discordLink)
    {
        DateTime s = startDateTime == null ? CalendarManager.Calendar.ConvertToDateTime(startDate) : startDateTime.Value;
        DateTime e = endDateTime == null ? CalendarManager.Calendar.ConvertToDateTime(endDate) : endDateTime.Value;
        // A missing display name is filled in, on the passed creator object itself, with the
        // e-mail text before its last '@'.
        if (creator.DisplayName == null)
            creator.DisplayName = creator.Email.Remove(creator.Email.LastIndexOf("@"));


        return new EventData
        {
            id = id,
            summary = summary,
            description = description,
            colorid = colorid,
            start = s,
            end = e,
            creator = creator,
            created = created,
            hasTime = startDateTime.HasValue,
            link = link,
            discordLink = discordLink
        };
    }
}
public class EventData
{
    public string id;
    public string summary;
    public string description;
    public string colorid;
    public DateTime start;
    public DateTime end;
    public Event.CreatorData creator;
    public DateTime? created;
    public bool hasTime;
    /// <summary>
    /// NewEvent never sets isDone, so new records start with it false.
    /// </summary>
    public bool isDone;
    public string link;
    public string discordLink;
}
