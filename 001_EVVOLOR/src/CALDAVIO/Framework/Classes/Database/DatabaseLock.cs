/*
 * Describes a database lock. It records who holds it, its type and its reason, each as an ID and
 * as text, along with the issue and effective times, comments and a delay. GetGenericLockObject
 * builds one from only the comments and the delay, and sets Reason to General.
 */
using System;

namespace CALDAVIO.Framework.Classes.Database
{
    public class DatabaseLock
    {
        public Guid UserID { get; set; }
        public string Username { get; set; }

        public string LockTypeID { get; set; }
        public string LockType { get; set; }

        public string ReasonID { get; set; }
        public string Reason { get; set; }

        public DateTimeOffset Issued { get; set; }
        public DateTimeOffset Effective { get; set; }

        public string ApplyLockIn { get; set; }
        public string Comments { get; set; }
        public int DelayUntilLock { get; set; }

        /// <summary>
        /// Leaves UserID as Guid.Empty, both times at their default value, and the ID, type and
        /// user name fields null.
        /// </summary>
        public static DatabaseLock GetGenericLockObject(string comments, int delay)
        {
            return new DatabaseLock
            {
                Comments = comments,
                DelayUntilLock = delay,
                Reason = LockTypeName.General
            };
        }
    }

    /// <summary>
    /// Holds the UNLOCK type ID string.
    /// </summary>
    public class LockTypeID
    {
        public static readonly string Unlock = "UNLOCK";
    }

    public static class LockTypeName
    {
        public static readonly string General = "General";
    }
}
