/*
 * How a recurring day is given; None is 0 and the default.
 */
namespace EVVOLOR.Classes.Activities
{
    public enum ActivityRecurDayType
    {
        None = 0,
        Numbered = 1,
        Named = 2,
        Typed = 3
    }
}
