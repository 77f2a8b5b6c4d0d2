/*
 * Holds process-wide static settings for refresh timing and limits on login attempts; each value
 * stays at its type's default until something assigns it.
 */
using System;

namespace EVVOLOR.Classes.Helpers
{
    internal static class ConfigHelper
    {
        public static int RefreshDelay { get; set; } 
        public static DateTime NextRefreshTime { get; set; }
        public static int UnsuccessfulLoginAttemptsAllowed { get; set; }
        public static int UnsuccessfulLoginAttemptsInterval { get; set; }
        public static int BanInterval { get; set; }
    }
}
