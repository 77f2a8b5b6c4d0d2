using EVVOLOR.Classes.Picklists;
using System;

namespace EVVOLOR.Classes.Fields
{
    /// <summary>
    /// One field attribute; which properties matter depends on AttributeName.
    /// </summary>
    public class DBAttribute
    {
        /// <summary>
        /// Number of spaces before number mask
        /// </summary>
        public int Left { get; set; }

        /// <summary>
        /// Number of spaces after number mask or char mask
        /// </summary>
        public int Right { get; set; }

        /// <summary>
        /// required length for a mask
        /// </summary>
        public int MinimumLength { get; set; }

        /// <summary>
        /// mask
        /// </summary>
        public string Mask { get; set; }
        /// <summary>
        /// number attribute type
        /// </summary>
        public string AttributeName { get; set; }
        public string TypeId { get; set; }
        public int Size { get; set; }
        public int Length { get; set; }
        public object DefaultValue { get; set; }
        public bool AllowEmpty { get; set; }
        public Guid PickListID { get; set; }
        /// <summary>
        /// True when a pick list is linked, that is, when PickListID is not the empty GUID.
        /// </summary>
        public bool IsBound
        {
            get
            {
                return PickListID!=Guid.Empty;
            }
        }
        public PickListType PickListType { get; set; }
        public bool IsLimitToList { get; set; }
        public bool IsMultiSelect { get; set; }
        public bool IsTypeAhead { get; set; }
        public bool ShowDescription { get; set; }

    }

}
