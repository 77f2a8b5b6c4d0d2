/*
 * Joins filter conditions. End is 2 here, while in LogicalOperator End is 0.
 */
namespace CALDAVIO.Framework.Filtering
{
    public enum AndOr
    {
        And = 0,
        Or = 1,
        End = 2
    }
}
