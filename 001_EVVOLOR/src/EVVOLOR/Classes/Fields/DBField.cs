/*
 * Describes a database field and its list of attributes. PopulateAttributes rewrites each
 * attribute in place. It searches TypeId for known attribute names, sets AttributeName to the
 * first one that matches, and then clears TypeId. Because TypeId is null afterwards, the method is
 * meant to run once on a freshly loaded list.
 */
using EVVOLOR.Classes.Picklists;
using System;
using System.Collections.Generic;

namespace EVVOLOR.Classes.Fields
{
    public class DBField
    {
        public Guid Id { get; set; }        
        public string ColumnName { get; set; }
        public string Alias { get; set; }
        public string DisplayName { get; set; }
        public string FieldType { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsTracked { get; set; }
        public bool AllowEmpty { get; set; }
        public bool IsCustom { get; set; }
        public int Length { get; set; }
        public int Size { get; set; }

        public List<DBAttribute> Attributes { get; set; }
        public void PopulateAttributes()
        {
            // A null Attributes list leaves the field unchanged.
            if (Attributes != null)
            {
                foreach (var attribute in Attributes)
                {
                    // Contains matches substrings, so the order of these checks decides the
                    // result. For example, a TypeId holding "LostFocusAttribute" also contains
                    // "FocusAttribute", and it gets the name LostFocusAttribute only because that
                    // test comes first.
                    if (attribute.TypeId.Contains("DecimalPrecisionAttribute"))
                    {
                        attribute.AttributeName = "DecimalPrecisionAttribute";
                    }
                    else if (attribute.TypeId.Contains("StringFormatAttribute"))
                    {
                        attribute.AttributeName = "StringFormatAttribute";
                    }
                    else if (attribute.TypeId.Contains("StringSizeAttribute"))
                    {
                        attribute.AttributeName = "StringSizeAttribute";
                    }
                    else if (attribute.TypeId.Contains("DefaultValueAttribute"))
                    {
                        attribute.AttributeName = "DefaultValueAttribute";
                    }
                    else if (attribute.TypeId.Contains("PickListAttribute"))
                    {
                        attribute.AttributeName = "PickListAttribute";
                    }
                    else if (attribute.TypeId.Contains("MaskAttribute"))
                    {
                        attribute.AttributeName = "MaskAttribute";
                    }
                    else if (attribute.TypeId.Contains("LengthAttribute"))
                    {
                        attribute.AttributeName = "LengthAttribute";
                    }
                    else if (attribute.TypeId.Contains("ChangeAttribute"))
                    {
                        attribute.AttributeName = "ChangeAttribute";
                    }
                    else if (attribute.TypeId.Contains("LostFocusAttribute"))
                    {
                        attribute.AttributeName = "LostFocusAttribute";
                    }
                    else if (attribute.TypeId.Contains("FocusAttribute"))
                    {
                        // Tested last, so it only catches TypeIds that did not already match
                        // LostFocusAttribute above.
                        attribute.AttributeName = "FocusAttribute";
                    }
                    // TypeId is cleared for every attribute, matched or not, and an attribute with
                    // no match keeps whatever AttributeName it had. On a second call,
                    // TypeId.Contains is called on null and throws a NullReferenceException.
                    attribute.TypeId = null;
                }
            }
        }
    }

}
