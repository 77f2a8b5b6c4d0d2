/*
 * Header name strings shared by callers, so each name is spelled in one place. They are static
 * readonly rather than const, so other assemblies read the current values at run time instead of
 * copying them in when they are built.
 */
namespace CALDAVIO.Framework.Classes.EVVOLOR
{
    public static class HeaderConstants
    {
        public static readonly string FILTER = "Filter";
        public static readonly string TOTAL = "X-Query-Total";
        public static readonly string INCLUDE_LINK = "IncludeLink";
        public static readonly string SORT = "Sort";
        public static readonly string SORT_DESC = "SortDesc";
        public static readonly string SELECT_FIELD = "SelectField";
        public static readonly string INCLUDE_CLEARED = "IncludeClearedDates";
        public static readonly string INCLUDE_DELETED = "IncludeDeletedDates";
        public static readonly string INCLUDE_ITEMS = "IncludeItems";
        public static readonly string INCLUDE_PHONEDETAIL = "IncludePhoneDetail";
    }
}
