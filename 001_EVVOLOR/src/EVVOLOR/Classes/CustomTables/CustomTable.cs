/*
 * Names a custom table and flags whether it links to the contact, company, group or opportunity
 * tables; the flags are independent, so several can be set at once.
 */
namespace EVVOLOR.Classes.CustomTables
{
    public class CustomTable
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public bool IsLinkedToContactTable { get; set; }
        public bool IsLinkedToCompanyTable { get; set; }
        public bool IsLinkedToGroupTable { get; set; }
        public bool IsLinkedToOpportunityTable { get; set; }
    }
}
