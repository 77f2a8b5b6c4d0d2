/*
 * An empty class with no members, so subclasses inherit nothing from it.
 */
namespace CALDAVIO.Framework.Classes
{
    public class EntityBase
    {
    }
}
