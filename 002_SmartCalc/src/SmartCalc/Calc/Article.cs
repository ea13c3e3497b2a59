/*
 * Holds one article's catalogue data and its parts list; equality compares Number alone, and
 * ToString gives a fixed-width line with the number padded to 20 characters and the price
 * right-aligned in 15.
 */
using System;
using System.Collections.Generic;

namespace SmartCalc.Calc
{
    public class Article : IEquatable<Article>
    {
        public Article()
        {
            Number = "";
            ReferenceNumber = "";
            Description = "";
            QuantityUnit = "";
            Partslist = new List<Part>();
        }
        public String Number { get; set; }

        public String ReferenceNumber { get; set; }
        public String Description { get; set; }
        public String QuantityUnit { get; set; }
        public decimal CalcPos { get; set; }
        public decimal CalcPosDetail { get; set; }
        public String Dimension { get; set; }
        public decimal Price { get; set; }
        public decimal Weight { get; set; }
        public bool PrintParts { get; set; }
        public List<Part> Partslist { get; set; }

        public override string ToString()
        {
            return string.Format("{0}, {1}", Number.PadRight(20), Price.ToString().PadLeft(15));
        }

        /// <summary>
        /// Two articles with the same Number are equal even if their prices differ; the comparison
        /// is ordinal and case-sensitive.
        /// </summary>
        public bool Equals(Article other)
        {
            return Number == other.Number;
        }
    }
}
