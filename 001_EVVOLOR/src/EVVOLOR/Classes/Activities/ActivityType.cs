/*
 * Describes one activity type: its numeric and GUID ids, name and description, active and custom
 * flags, an image held as a string, and the history types linked to it.
 */
using EVVOLOR.Classes.Histories;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace EVVOLOR.Classes.Activities
{
    public class ActivityType
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
        public bool IsCustom { get; set; }
        public Guid ActivityTypeGuid { get; set; }
        public string Image { get; set; }
        public List<HistoryType> HistoryTypes { get; set; }

    }
}
