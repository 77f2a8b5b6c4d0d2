/*
 * Lowercase history format names (auto, rtf, text and html) exposed as get-only static properties.
 */
namespace CALDAVIO.Framework.Classes.HistoryType
{
    public static class HistoryFormat
    {
        public static string Auto { get; } = "auto";
        public static string RTF { get; } = "rtf";
        public static string Text { get; } = "text";
        public static string Html { get; } = "html";
    }
}
