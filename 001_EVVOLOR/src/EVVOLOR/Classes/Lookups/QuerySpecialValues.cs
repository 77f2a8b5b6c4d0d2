/*
 * Relative day values; Today is 0, so it is the default.
 */
namespace EVVOLOR.Classes.Lookups
{
    public enum QuerySpecialValues
    {
        Today = 0,
        Yesterday = 1,
        Tomorrow = 2
    }
}
