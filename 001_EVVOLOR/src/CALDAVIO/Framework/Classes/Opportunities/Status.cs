/*
 * Opportunity states; Open is 0, so it is the default value.
 */
namespace CALDAVIO.Framework.Classes.Opportunities
{
    public enum Status
    {
        Open = 0,
        ClosedWon = 1,
        ClosedLost = 2,
        Inactive = 3
    }
}
