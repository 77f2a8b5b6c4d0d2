/*
 * Recurrence period from Daily to Yearly; None is 0.
 */
namespace EVVOLOR.Classes.Activities
{
    public enum ActivityRecurPeriod
    {
        None = 0,
        Daily = 1,
        Weekly = 2,
        Monthly = 3,
        Yearly = 4
    }
}
