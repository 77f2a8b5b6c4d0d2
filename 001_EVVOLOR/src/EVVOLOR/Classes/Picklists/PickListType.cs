/*
 * Starts at 1, so the default value 0 matches no named member.
 */
namespace EVVOLOR.Classes.Picklists
{
    public enum PickListType
    {
        Character = 1,
        Currency = 2,
        Number = 3,
        Decimal = 4
    }
}
