/*
 * An entity with its own ID, a parent ID and a field map keyed by name. The constructor creates
 * the map empty.
 */
using System;
using System.Collections.Generic;

namespace CALDAVIO.Framework.Classes.EVVOLOR
{
    public class MutableEntityExtended : SubLinkedEntityBase
    {
        public Guid ID { get; set; }
        public Guid ParentId { get; set; }
        public Dictionary<string, object> Fields { get; set; }

        public MutableEntityExtended()
        {
            Fields = new Dictionary<string, object>();
        }

        /// <summary>
        /// Returns null when the map is null or the key is missing, the same as for a stored null.
        /// Keys are matched case-sensitively.
        /// </summary>
        public object GetFieldValue(string fieldName)
        {
            if (Fields != null && Fields.ContainsKey(fieldName))
                return Fields[fieldName];
            return null;
        }
    }
}
