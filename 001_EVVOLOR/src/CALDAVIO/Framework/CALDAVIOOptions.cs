using System;

namespace CALDAVIO.Framework
{
    public sealed class CALDAVIOOptions
    {
        public string Token { get; set; }
        public DateTime LastLoginTime { get; set; }

        public CALDAVIOOptions()
        {
            LastLoginTime = DateTime.Now;
        }
    }
}
