/*
 * Record kinds; 0 to 3 match the MainEntityType numbers, and CustomTable is added.
 */
namespace EVVOLOR.Classes.Lookups
{
    public enum CRecordType
    {
        Contact = 0,
        Company = 1,
        Group = 2,
        Opportunity = 3,
        CustomTable = 4
    }
}
