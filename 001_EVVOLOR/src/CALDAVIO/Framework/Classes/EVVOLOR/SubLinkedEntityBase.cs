/*
 * Base class that gives a type a LinkedEntities property, which is null until it is set.
 */
namespace CALDAVIO.Framework.Classes.EVVOLOR
{
    public class SubLinkedEntityBase
    {
        public LinkedEntities LinkedEntities { get; set; }
    }
}
