/*
 * A country with an ID and a display name.
 */
using System;

namespace CALDAVIO.Framework.Classes.EVVOLOR.Phones
{
    public class Country
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
    }
}
