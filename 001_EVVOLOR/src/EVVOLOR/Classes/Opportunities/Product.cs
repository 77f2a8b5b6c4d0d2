/*
 * Describes a product: price and cost as decimals, item number, name, id, and creation and edit
 * times.
 */
using System;

namespace EVVOLOR.Classes.Opportunities
{
    public class Product
    {
        public decimal Price { get; set; }
        public decimal Cost { get; set; }
        public string ItemNumber { get; set; }
        public string Name { get; set; }
        public Guid ID { get; set; }
        public DateTimeOffset CreateDate { get; set; }
        public DateTimeOffset EditDate { get; set; }
    }
}
