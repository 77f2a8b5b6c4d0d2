/*
 * Phone mask text tied to a country, with a default flag and an active flag.
 */
using System;

namespace CALDAVIO.Framework.Classes.EVVOLOR.Phones
{
    public class Mask
    {
        public Guid ID { get; set; }
        public string MaskText { get; set; }
        public bool Default { get; set; }
        public bool IsActive { get; set; }
        public Country Country { get; set; }
    }
}
