/*
 * Holds a company record: its name, three addresses, contact numbers with extensions,
 * classification fields and a parent link with a hierarchy level. The constructor fills the
 * address properties, and ToString returns the name.
 */
namespace CALDAVIO.Framework.Classes.Companies
{
    public class Company : EntityBase
    {
        public string Name { get; set; }
        public Address Address { get; set; }
        public Address BillingAddress { get; set; }
        public Address ShippingAddress { get; set; }
        public string Description { get; set; }
        public string Division { get; set; }
        public string Fax { get; set; }
        public string FaxExtension { get; set; }
        public string IDStatus { get; set; }
        public string Industry { get; set; }
        public int NumberOfEmployees { get; set; }
        public string ParentID { get; set; }
        public int HierarchyLevel { get; set; }
        public string Phone { get; set; }
        public string PhoneExtension { get; set; }
        public string ReferredBy { get; set; }
        public string Region { get; set; }
        public string Revenue { get; set; }
        public string SICCode { get; set; }
        public string Territory { get; set; }
        public string TickerSymbol { get; set; }
        public string TollFreePhone { get; set; }
        public string TollFreePhoneExtension { get; set; }
        public string PersonalEmailAddress { get; set; }
        public string Website { get; set; }

        public Company()
        {
            // Creates a separate Address for each property, so callers can set nested fields
            // without null checks and changing one address does not change the others.
            Address = new Address();
            BillingAddress = new Address();
            ShippingAddress = new Address();
        }

        /// <summary>
        /// Returns Name, which is null until it is set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
