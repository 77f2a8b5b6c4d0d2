/*
 * Describes the server: the versions held in WebApiVersion and ActVersion, time zone, culture,
 * product id, date format and the server's current time, plus an error text field.
 */
using System;

namespace EVVOLOR.Classes.SystemInfo
{
    public class SystemData
    {
        public string WebApiVersion { get; set; }
        public string ActVersion { get; set; }
        public string Error { get; set; }
        public string TimeZone { get; set; }
        public string ActCulture { get; set; }
        public string ActProductId { get; set; }
        public string DateFormat { get; set; }
        public DateTimeOffset ServerTime { get; set; }
    }

}
