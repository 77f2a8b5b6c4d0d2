/*
 * A product line linked to an opportunity. It holds prices, discount, quantity, total, dates,
 * owners and custom fields, and ToString returns its name.
 */
using System;
using System.Collections.Generic;

namespace CALDAVIO.Framework.Classes.Products
{
    public class Product
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public decimal Cost { get; set; }
        public decimal Discount { get; set; }
        public decimal DiscountPrice { get; set; }
        public DateTimeOffset CreateDate { get; set; }
        public DateTimeOffset EditDate { get; set; }
        public string ItemNumber { get; set; }
        public decimal Price { get; set; }
        public Guid OpportunityId { get; set; }
        public Guid ProductId { get; set; }
        public decimal Quantity { get; set; }
        /// <summary>
        /// Total and DiscountPrice are stored as given; nothing here computes them from Price,
        /// Quantity or Discount.
        /// </summary>
        public decimal Total { get; set; }
        public string RecordManager { get; set; }
        public string RecordOwner { get; set; }
        public string EditedBy { get; set; }

        /// <summary>
        /// The class never creates this map, so it stays null until it is assigned.
        /// </summary>
        public Dictionary<string, object> CustomFields { get; set; }

        /// <summary>
        /// Returns Name, which is null when it is not set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
