/*
 * Holds the fields for a history entry: its history type, an optional attachment, a subject,
 * details and two flags. The global:: prefix is needed because, inside this namespace, EVVOLOR
 * would resolve to CALDAVIO.Framework.Classes.EVVOLOR.
 */
using CALDAVIO.Framework.Classes.EVVOLOR;
using EVVOLOR.Classes.Attachments;

namespace CALDAVIO.Framework.Classes.Activities
{
    public class ClearActivityHistory : TimedLinkedEntityBase
    {
        public global::EVVOLOR.Classes.Histories.HistoryType HistoryType { get; set; }
        public Attachment Attachment { get; set; }
        public string Subject { get; set; }
        public string Details { get; set; }
        public bool IsPrivate { get; set; }
        public bool IncludeDetailsToHistory { get; set; }
    }
}
