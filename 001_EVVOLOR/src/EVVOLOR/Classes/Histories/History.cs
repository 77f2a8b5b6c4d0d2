/*
 * Describes one history record: id, regarding text, duration held as text, an external id, the
 * history type as both a number and an object, an optional attachment, a privacy flag and the
 * managing user.
 */
using CALDAVIO.Framework.Classes.EVVOLOR;
using EVVOLOR.Classes.Attachments;
using System;

namespace EVVOLOR.Classes.Histories
{
    public class History : TimedLinkedEntityBase
    {
        public Guid Id { get; set; }        
        public string Regarding { get; set; }
        public string Duration { get; set; }
        public string OutlookID { get; set; }
        public int HistoryTypeID { get; set; }
        public HistoryType HistoryType { get; set; }
        public Attachment Attachment { get; set; }
        public bool IsPrivate { get; set; }              
        public Guid ManageUserId { get; set; }
    }

}
