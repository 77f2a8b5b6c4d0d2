/*
 * One stage of a process: its number, name, description, an integer probability, and the id of the
 * process it belongs to.
 */
using System;

namespace EVVOLOR.Classes.Opportunities
{
    public class Stage
    {
        public int Number { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Probability { get; set; }
        public Guid ProcessId { get; set; }
        public Guid ID { get; set; }
    }

}
