/*
 * Four main record kinds, numbered as in the other MainEntityType.
 */
namespace CALDAVIO.Framework.Classes.EVVOLOR
{
    public enum MainEntityType
    {
        Contact = 0,
        Company = 1,
        Group = 2,
        Opportunity = 3
    }
}
