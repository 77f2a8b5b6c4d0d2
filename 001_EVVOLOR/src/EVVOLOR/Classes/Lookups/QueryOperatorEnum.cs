/*
 * Query operators numbered from None at 0, so an unset value means no operator. This enum adds
 * CurrentMonth, CurrentYear, NextMonth, LastMonth, NextYear and LastYear, which OperatorEnum
 * lacks. Names shared with OperatorEnum carry different numbers, so conversions must map by name.
 */
namespace EVVOLOR.Classes.Lookups
{
    public enum QueryOperatorEnum
    {
        None = 0,
        Contains = 1,
        ContainsData = 2,
        DoesNotContain = 3,
        DoesNotContainData = 4,
        EndsWith = 5,
        EqualTo = 6,
        GreaterThan = 7,
        GreaterThanOrEqualTo = 8,
        LessThan = 9,
        LessThanOrEqualTo = 10,
        NotEqualTo = 11,
        StartsWith = 12,
        AfterNext = 13,
        DayEquals = 14,
        MonthEquals = 15,
        OlderThan = 16,
        OnOrAfter = 17,
        OnOrBefore = 18,
        WithinLast = 19,
        WithinNext = 20,
        YearEquals = 21,
        CurrentMonth = 22,
        CurrentYear = 23,
        NextMonth = 24,
        LastMonth = 25,
        NextYear = 26,
        LastYear = 27,
    }
}
