/*
 * Identifies a column by its field name and record type. Equality and hashing use the lowercased
 * ToString text, so they ignore case.
 */
using System;

namespace EVVOLOR.Classes.Lookups
{
    public class CustomizeColumnsObject
    {
        public CRecordType RecordType { get; set; }
        public string FieldName { get; set; }

        public CustomizeColumnsObject(CRecordType RecordType, string FieldName)
        {
            this.RecordType = RecordType;
            this.FieldName = FieldName;
        }
        public CustomizeColumnsObject()
        {

        }
        /// <summary>
        /// For example, FieldName "City" with record type R gives "City (R)", and a null FieldName
        /// gives " (R)".
        /// </summary>
        public override string ToString()
        {
            return FieldName + " (" + RecordType.ToString() + ")";
        }

        /// <summary>
        /// Matches without regard to case, so "city (R)" equals "City (R)". Any object whose
        /// ToString gives the same text also counts as equal, even one that is not a
        /// CustomizeColumnsObject.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj != null && this.ToString().ToLower().Equals(obj.ToString().ToLower());
        }

        /// <summary>
        /// Hash uses the lowercased text, so objects equal by case-insensitive Equals hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ToString().ToLower().GetHashCode();
        }
    }
}
