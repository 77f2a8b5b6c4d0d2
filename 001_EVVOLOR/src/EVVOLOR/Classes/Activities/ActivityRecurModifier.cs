/*
 * Which occurrence within a period: First through Fourth, or Last.
 */
namespace EVVOLOR.Classes.Activities
{
    public enum ActivityRecurModifier
    {
        None = 0,
        First = 1,
        Second = 2,
        Third = 3,
        Fourth = 4,
        Last = 5
    }
}
