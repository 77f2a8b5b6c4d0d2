/*
 * Describes one product line on an opportunity, with amounts as decimals, an optional ProductID,
 * and extra values kept by name in CustomFields.
 */
using System;
using System.Collections.Generic;


namespace EVVOLOR.Classes.Opportunities
{
    public class OpportunityProduct
    {
        public decimal Total { get; set; }
        public decimal Quantity { get; set; }
        public Guid OpportunityID { get; set; }
        public Guid? ProductID { get; set; }
        public Guid OpportunityProductID { get; set; }
        public DateTimeOffset CreateDate { get; set; }
        public DateTimeOffset EditDate { get; set; }        
        public decimal Discount { get; set; }
        public decimal Price { get; set; }
        public string ItemNumber { get; set; }
        public string Name { get; set; }
        public decimal Cost { get; set; }
        public decimal DiscountPrice { get; set; }
        public Dictionary<string, object> CustomFields { get; set; }
        /// <summary>
        /// Looks the name up with the dictionary's own key comparer. It returns null when
        /// CustomFields is null or lacks the key, so a missing field and one stored as null look
        /// the same. If CustomFields is set, a null fieldName makes ContainsKey throw an
        /// ArgumentNullException.
        /// </summary>
        public object GetFieldValue(string fieldName)
        {
            if (CustomFields != null && CustomFields.ContainsKey(fieldName))
            {
                return CustomFields[fieldName];
            }
            else
            {
                return null;
            }
        }
    }
}
