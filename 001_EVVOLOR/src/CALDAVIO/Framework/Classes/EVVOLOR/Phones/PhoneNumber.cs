/*
 * A phone number in raw and formatted forms, with its mask and its country code.
 */
namespace CALDAVIO.Framework.Classes.EVVOLOR.Phones
{
    public class PhoneNumber
    {
        public string FormattedNumber { get; set; }
        public string RawNumber { get; set; }
        public Mask Mask { get; set; }
        public int CountryCode { get; set; }
    }
}
