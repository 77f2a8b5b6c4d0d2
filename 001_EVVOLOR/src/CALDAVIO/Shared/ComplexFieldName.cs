namespace CALDAVIO.Shared
{
    /// <summary>
    /// This is to store a complex field name
    /// </summary>
    public class ComplexFieldName
    {
        /// <summary>
        /// Parent name qualifying the field name.
        /// </summary>
        public string ParentName { get; set; }
        public string FieldName { get; set; }

    }
}
