/*
 * Culture names and ISO language codes, plus date and time formats. This is the namespace's own
 * type, not System.Globalization.CultureInfo.
 */
namespace CALDAVIO.Framework.Classes.Metadata
{
    public class Culture
    {
        public string DisplayName { get; set; }
        public string Name { get; set; }
        public string NativeName { get; set; }
        public string ThreeLetterISOLanguageName { get; set; }
        public string TwoLetterISOLanguageName { get; set; }
        public DateTimeFormat DateTimeFormat { get; set; }
    }
}
