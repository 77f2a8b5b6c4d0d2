/*
 * Parameters for a task list request: which users, a start and end time range, and whether to
 * include cleared items or only first occurrences.
 */
using System;
using System.Collections.Generic;

namespace EVVOLOR.Classes.Activities
{
    public class TaskListParameter
    {
        public List<Guid> UserIds { get; set; }
        public DateTimeOffset StartRange { get; set; }
        public DateTimeOffset EndRange { get; set; }
        public bool IncludeCleared { get; set; }
        public bool FirstOccurrenceOnly { get; set; }
    }
}
