/*
 * API and SDK version strings, an update number, and a Culture from this namespace rather than
 * System.Globalization.
 */
namespace CALDAVIO.Framework.Classes.Metadata
{
    public class ApiVersionDetails
    {
        public string ApiVersion { get; set; }
        public string SdkVersion { get; set; }
        public int Update { get; set; }
        public Culture Culture { get; set; }
    }
}
