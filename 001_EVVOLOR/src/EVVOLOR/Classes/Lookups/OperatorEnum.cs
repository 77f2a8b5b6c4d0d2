/*
 * Byte-backed query operators. ContainsData and DoesNotContainData jump to 100 and 101, leaving a
 * gap after 19. Names shared with QueryOperatorEnum have different numbers, so mapping between the
 * two must go by name.
 */
namespace EVVOLOR.Classes.Lookups
{
    public enum OperatorEnum : byte
    {
        Contains = 0,
        StartsWith = 1,
        EndsWith = 2,
        EqualTo = 3,
        NotEqualTo = 4,
        GreaterThan = 5,
        GreaterThanEqualTo = 6,
        LessThan = 7,
        LessThanEqualTo = 8,
        Between = 9,
        OnOrAfter = 10,
        OnOrBefore = 11,
        WithinLast = 12,
        WithinNext = 13,
        DoesNotContain = 14,
        OlderThan = 15,
        AfterNext = 16,
        MonthEquals = 17,
        DayEquals = 18,
        YearEquals = 19,
        ContainsData = 100,
        DoesNotContainData = 101
    }
}
