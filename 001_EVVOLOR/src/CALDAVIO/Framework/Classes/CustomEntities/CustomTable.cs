/*
 * Describes one custom field or column. It holds its names, storage type and size, default value
 * and format, formula, display and behaviour flags, the three event hooks and an optional
 * picklist. The class holds data only, and nothing here checks that these values agree with each
 * other.
 */
using EVVOLOR.Classes.Picklists;

namespace CALDAVIO.Framework.Classes.CustomEntities
{
    public class CustomTable : EntityBase
    {
        public string Name { get; set; }
        public string ColumnName { get; set; }
        public string RecordType { get; set; }
        public string AliasName { get; set; }
        public string ColumnType { get; set; }
        public string DisplayName { get; set; }
        public string TableName { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// Length and Scale stay at 0 when they are not set.
        /// </summary>
        public int Length { get; set; }
        public int Scale { get; set; }
        public string DefaultValue { get; set; }
        public string FieldFormat { get; set; }

        public string Formula { get; set; }
        public string CalcDisplay { get; set; }

        public bool IsAllowBlank { get; set; }

        public bool IsCustom { get; set; }
        public bool IsDefinedField { get; set; }
        public bool IsDisplayed { get; set; }
        public bool IsNullable { get; set; }
        public bool IsPrimary { get; set; }
        public bool IsProtected { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsTracked { get; set; }
        public bool IsVirtual { get; set; }

        public string ChangeEvent { get; set; }
        public string EnterEvent { get; set; }
        public string LeaveEvent { get; set; }

        /// <summary>
        /// Null unless the field is given a picklist.
        /// </summary>
        public Picklist Picklist { get; set; }
    }
}
