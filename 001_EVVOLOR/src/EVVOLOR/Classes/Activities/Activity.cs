/*
 * Data shapes for a scheduled activity. Activity holds its identity, the people it is scheduled by
 * and for, alarm settings, priority and type, its times and an optional recurrence.
 * ActivityRecurSpec and ActivityRecurDay describe how that recurrence repeats, and ActivityResult
 * pairs an activity id with an accessor id.
 */
using CALDAVIO.Framework.Classes;
using CALDAVIO.Framework.Classes.EVVOLOR;
using CALDAVIO.Shared;
using EVVOLOR.Classes.Histories;
using EVVOLOR.Classes.Opportunities;
using EVVOLOR.Classes.Picklists;
using Newtonsoft.Json;
using System;

namespace EVVOLOR.Classes.Activities
{
    public class Activity:TimedLinkedEntityBase
    {
        public Guid Id { get; set; }
        public Guid SeriesId { get; set; }
        public Guid AccessorID { get; set; }
        public bool IsCleared { get; set; }
        public bool IsAlarmCreated { get; set; }
        public bool IsAlarmed { get; set; }
        public int LeadMinutes { get; set; }
        public string AlarmDue { get; set; }
        public string ExternalID { get; set; }
        public string Location { get; set; }
        public bool IsTimeless { get; set; }
        public bool IsPrivate { get; set; }
        public int PriorityId { get; set; }
        public string ActivityPriorityName { get; set; }
        public int ActivityTypeId { get; set; }
        public string ActivityTypeName { get; set; }
        public string Subject { get; set; }
        public string ScheduledBy { get; set; }
        public string ScheduledFor { get; set; }
        public Guid ScheduledForID { get; set; }
        public Guid ScheduledByID { get; set; }
        /// <summary>
        /// DeletedDates and ClearedDates are plain DateTime arrays, unlike the DateTimeOffset times
        /// below, so the dates in them carry no offset.
        /// </summary>
        public DateTime[] DeletedDates { get; set; }
        public DateTime[] ClearedDates { get; set; }
        public ActivityRecurSpec RecurSpec { get; set; }
        public DateTimeOffset EditDate { get; set; }
        public DateTimeOffset CreateDate { get; set; }
        public DateTimeOffset OccurTime { get; set; }
        public DateTimeOffset OccurEndTime { get; set; }



        /// <summary>
        /// Shows the activity as its Subject, so an activity without a subject gives null here.
        /// </summary>
        public override string ToString()
        {
            return Subject;
        }
    }
    public class ActivityRecurSpec
    {
        public int Month { get; set; }        
        public ActivityRecurModifier Modifier { get; set; }
        public ActivityRecurPeriod Period { get; set; }
        public int Frequency { get; set; }
        public ActivityRecurDay Day { get; set; }
        public bool OptOutValue { get; set; }
        public string Operator { get; set; }
        public string AuthManager { get; set; }
        public string Field { get; set; }
        public DateTime EndDate { get; set; }
        public int eValue { get; set; }
        public string CallListName { get; set; }
        /// <summary>
        /// This DayType is a separate value from Day.DayType on the same spec, and nothing here
        /// keeps the two in step.
        /// </summary>
        public ActivityRecurDayType DayType { get; set; }
        public bool IsEndless { get; set; }
    }
    public class ActivityRecurDay
    {
        public ActivityRecurDayType DayType { get; set; }
        /// <summary>
        /// Read-only view of DayType as its underlying integer, found by a plain cast, so it always
        /// follows DayType.
        /// </summary>
        public int DayAsInt
        {
            get
            {
                return (int)DayType;
            }
        }
    }

  
   
    public class ActivityResult
    {
        public Guid ActivityId { get; set; }
        public Guid AccessorId { get; set; }
    }
}
