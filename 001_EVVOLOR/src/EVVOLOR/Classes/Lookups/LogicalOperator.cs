/*
 * Byte-sized joiner; End is 0 here but 2 in AndOr.
 */
namespace EVVOLOR.Classes.Lookups
{
    public enum LogicalOperator : byte
    {
        End = 0,
        And = 1,
        Or = 2
    }
}
