/*
 * Adds a start time and an end time, both DateTimeOffset, to whatever SubLinkedEntityBase already
 * carries.
 */
using System;

namespace CALDAVIO.Framework.Classes.EVVOLOR
{
    public class TimedLinkedEntityBase : SubLinkedEntityBase
    {
        public DateTimeOffset StartTime { get; set; }
        public DateTimeOffset EndTime { get; set; }
    }
}
