/*
 * Describes a picklist: id, name, description, items, type, edit time, and flags for auto-insert
 * and editing.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;


namespace EVVOLOR.Classes.Picklists
{
    public class Picklist
    {
        public Guid ID { get; set; }
        public bool IsAutoInsert { get; set; }
        /// <summary>
        /// CreateDate and LastItemAdded have only a getter, so code outside this class cannot
        /// assign them.
        /// </summary>
        public DateTimeOffset CreateDate { get; }       
        public Guid LastItemAdded { get; }       
        public string Name { get; set; }
        public string Description { get; set; }
        public List<PickListItemValue> Items { get; set; }        
        public bool IsEditable { get; set; }
        public DateTimeOffset EditDate { get; set; }       
        public PickListType Type { get; set; }

    }
}
