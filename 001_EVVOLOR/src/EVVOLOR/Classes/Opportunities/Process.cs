/*
 * Names a process and holds its stages as a list.
 */
using System;
using System.Collections.Generic;

namespace EVVOLOR.Classes.Opportunities
{
    public class Process
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public List<Stage> Stages { get; set; }
    }
}
