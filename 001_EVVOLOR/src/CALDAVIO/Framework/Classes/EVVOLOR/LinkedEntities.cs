/*
 * Sets of linked contact, company, group and opportunity IDs. The sets drop duplicate IDs, and all
 * start null.
 */
using System;
using System.Collections.Generic;

namespace CALDAVIO.Framework.Classes.EVVOLOR
{
    public class LinkedEntities
    {
        public HashSet<Guid> Contacts { get; set; }
        public HashSet<Guid> Companies { get; set; }
        public HashSet<Guid> Groups { get; set; }
        public HashSet<Guid> Opportunities { get; set; }
    }
}
