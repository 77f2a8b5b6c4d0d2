/*
 * Describes a user account: names, email, logon name, status, role id, last logon time, and flags
 * for password rules, deletion, sync and personal files.
 */
using System;

namespace EVVOLOR.Classes.Users
{
    public class User
    {
        public bool CanChangePassword { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string DisplayName { get; set; }
        public string Email { get; set; }
        public string UserLogOn { get; set; }
        public Status Status { get; set; }
        public bool ManageSyncSubscriptionList { get; set; }
        public bool AllowDelete { get; set; }
        /// <summary>
        /// UseAccountingLink has only a getter, so code outside this class cannot set it.
        /// </summary>
        public bool UseAccountingLink { get; }
        public bool SyncHandhelds { get; set; }
        public bool UsePersonalFiles { get; set; }
        public DateTimeOffset LastLogOnDate { get; set; }
        public Guid RoleId { get; set; }
        public bool MustChangePassword { get; set; }
        public bool PasswordExpires { get; set; }
        public Guid ID { get; set; }
    }
}
