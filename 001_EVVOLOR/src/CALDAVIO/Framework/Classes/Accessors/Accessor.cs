/*
 * An empty class with no members, state or behaviour.
 */
namespace CALDAVIO.Framework.Classes.Accessors
{
    public class Accessor
    {
    }
}
