/*
 * An empty class with no fields, properties or methods.
 */
namespace CALDAVIO.Framework.Classes.Metadata
{
    public class DateTimeFormat
    {
    }
}
