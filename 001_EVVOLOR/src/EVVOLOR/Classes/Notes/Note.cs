/*
 * Describes a note: its id; the managing, creating and editing users, each as an id and a name;
 * privacy and attachment flags with an optional attachment; create, edit and display dates; the
 * text; and a numeric type.
 */
using CALDAVIO.Framework.Classes.EVVOLOR;
using EVVOLOR.Classes.Attachments;
using System;

namespace EVVOLOR.Classes.Notes
{
    public class Note : SubLinkedEntityBase
    {
        public Guid ID { get; set; }
        public Guid ManageUserID { get; set; }
        public string ManageUserName { get; set; }
        public Guid CreateUserID { get; set; }
        public string CreateUserName { get; set; }
        public Guid EditUserID { get; set; }
        public string EditUserName { get; set; }
        public bool IsPrivate { get; set; }
        /// <summary>
        /// HasAttachment is stored apart from Attachment, so nothing here ties the flag to whether
        /// the object is set.
        /// </summary>
        public bool HasAttachment { get; set; }       
        public Attachment Attachment {get;set;}
        public DateTimeOffset EditDate { get; set; }
        public DateTimeOffset CreateDate { get; set; }       
        public DateTimeOffset DisplayDate { get; set; }       
        public string NoteText { get; set; }
        public int NoteTypeID { get; set; }        
    }

}
