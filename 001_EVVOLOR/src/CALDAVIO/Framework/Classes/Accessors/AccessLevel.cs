/*
 * Pairs a type string with its list of Accessor entries.
 */
using System.Collections.Generic;

namespace CALDAVIO.Framework.Classes.Accessors
{
    public class AccessLevel
    {
        public string Type { get; set; }
        public List<Accessor> Accessors { get; set; }
    }
}
