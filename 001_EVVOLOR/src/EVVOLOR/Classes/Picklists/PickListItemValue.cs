/*
 * One picklist entry: a value and an optional description.
 */
namespace EVVOLOR.Classes.Picklists
{
    public class PickListItemValue
    {

        public object Value { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Gives "Value - Description", for example "5 - High", or just the value when Description
        /// is null or empty.
        /// </summary>
        public override string ToString()
        {
            if (Description == null || Description == "")
                return Value.ToString();
            return Value.ToString() + " - " + Description;
        }
    }
}
