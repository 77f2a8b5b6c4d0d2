/*
 * An empty class with no fields, properties or methods.
 */
namespace CALDAVIO.Framework.Classes.Companies
{
    public class Address
    {
    }
}
