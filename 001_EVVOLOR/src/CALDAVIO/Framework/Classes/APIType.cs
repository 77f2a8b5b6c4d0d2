/*
 * Lists two API kinds; ActWebAPI is 0, so it is the default.
 */
namespace CALDAVIO.Framework.Classes
{
    public enum APIType
    {
        ActWebAPI = 0,
        EVVOLOR
    }
}
