/*
 * Filter comparison operators, grouped into text, date-part, emptiness and relative-date tests.
 * The numbers are explicit. Names shared with OperatorEnum and QueryOperatorEnum carry different
 * numbers, so converting between them must go by name, not by cast.
 */
namespace CALDAVIO.Framework.Filtering
{
    public enum Operator
    {
        Equals = 0,
        NotEquals = 1,
        GreaterThan = 2,
        LessThan = 3,
        GreaterThanorEqualTo = 4,
        LessThanOrEqualTo = 5,
        Contains = 6,
        StartsWith = 7,
        EndsWith = 8,
        DoesNotContain = 9,

        DayEquals = 10,
        MonthEquals = 11,
        YearEquals = 12,

        ContainsData = 13,
        DoesNotContainData = 14,

        OlderThan = 15,
        OnOrAfter = 16,
        WithinLast = 17,

        LastMonth = 18,
        CurrentMonth = 19,
        NextMonth = 20,

        WithinNext = 21,

        LastYear = 22,
        NextYear = 23

    }
}
