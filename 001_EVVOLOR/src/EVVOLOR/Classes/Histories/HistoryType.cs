/*
 * Describes a history type: numeric id, name and description, the linked activity type (its id
 * held as a string), and active, custom, default and user-recordable flags.
 */
namespace EVVOLOR.Classes.Histories
{
    public class HistoryType
    {
        public string Name { get; set; }
        public int HistoryTypeId { get; set; }
        public string Description { get; set; }
        public string ActivityTypeID { get; set; }
        public string ActivityTypeName { get; set; }
        public bool IsActive { get; set; }
        public bool IsCustom { get; set; }
        public bool IsDefault { get; set; }
        public bool IsUserRecordable { get; set; }
        /// <summary>
        /// Displays as Name, so a type without a name gives null.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
    
}
