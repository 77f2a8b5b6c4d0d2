/*
 * User states; Active is 0 and the default, and Deleted is 2.
 */
namespace EVVOLOR.Classes.Users
{
    public enum Status
    {
        Active = 0,
        Inactive = 1,
        Deleted = 2
    }
}
