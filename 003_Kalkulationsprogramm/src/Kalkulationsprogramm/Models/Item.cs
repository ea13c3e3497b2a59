/*
 * Represents a selectable entry with a numeric Code and a display Name; ToString, Equals and
 * GetHashCode all use Name alone, so two items with different Codes but the same Name count as
 * equal.
 */
using System;

namespace Kalkulationsprogramm.Models
{
    public class Item
    {
        public int Code { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return this.Name;
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            Item d = obj as Item;
            if (d == null)
            {
                return false;
            }

            return this.Name.Equals(d.Name);
        }
        public bool Equals(Item p)
        {
            if (p == null)
            {
                return false;
            }

            return (this.Name.Equals(p.Name)); 
        }
        /// <summary>
        /// Name must be non-null before hashing or comparing, since both call methods on it; the
        /// comparison is ordinal and case-sensitive.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Name.GetHashCode();
        }

    }
}
