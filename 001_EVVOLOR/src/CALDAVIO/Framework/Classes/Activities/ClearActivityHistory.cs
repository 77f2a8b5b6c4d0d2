using CALDAVIO.Framework.Classes.HistoryType;

namespace CALDAVIO.Framework.Classes.Activities
{
    public class ClearActivityHistory : TimedLinkedEntityBase
    {
        public HistoryType.HistoryType HistoryType { get; set; }
        public Attachment Attachment { get; set; }
        public string Subject { get; set; }
        public string Details { get; set; }
        public bool IsPrivate { get; set; }
        public bool IncludeDetailsToHistory { get; set; }
    }
}
