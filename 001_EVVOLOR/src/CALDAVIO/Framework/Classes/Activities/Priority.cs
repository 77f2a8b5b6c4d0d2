/*
 * A named priority with a description and an active flag.
 */
namespace CALDAVIO.Framework.Classes.Activities
{
    public class Priority
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
    }
}
