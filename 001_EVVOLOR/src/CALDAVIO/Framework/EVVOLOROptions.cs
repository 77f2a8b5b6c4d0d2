/*
 * Carries a token and a last-login time, both settable after construction.
 */
using System;

namespace CALDAVIO.Framework
{
    public sealed class EVVOLOROptions
    {
        public string Token { get; set; }
        public DateTime LastLoginTime { get; set; }

        public EVVOLOROptions()
        {
            // Local clock time, not UTC.
            LastLoginTime = DateTime.Now;
        }
    }
}
