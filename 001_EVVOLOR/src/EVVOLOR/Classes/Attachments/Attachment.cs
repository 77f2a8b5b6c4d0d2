/*
 * Describes an attached file: its display name and file name, size as a double, type, extension,
 * last change time, and flags for personal and shortcut files.
 */
using System;

namespace EVVOLOR.Classes.Attachments
{
    public class Attachment
    {
        public string DisplayName { get; set; }
        public double FileSize { get; set; }
        public DateTimeOffset LastModified { get; set; }
        public string FileType { get; set; }
        public string FileExtension { get; set; }
        public string FileName { get; set; }
        public bool Personal { get; set; }
        public bool Shortcut { get; set; }

    }
   
}
