/*
 * Holds a calculation's input variables and four position lists, and gives the list wrappers value
 * equality. Variables and Positions compare their lists as multisets: order is ignored, but each
 * element must occur equally often in both. XmlPosition compares by article number, quantity and
 * description, and a null description matches only null. The hash codes XOR the element hashes, so
 * they do not depend on order.
 */
using System.Collections.Generic;

namespace SmartCalc.Calc.EntityFramework
{
    public class XmlCalculation
    {
        public XmlCalculation()
        {
            // Every list starts empty rather than null, so Equals and GetHashCode can read them on
            // a fresh object.
            this.Variables = new Variables();
            this.HauptArtikel = new Positions();
            this.ZusatzArtikel = new Positions();
            this.SonderArtikel = new Positions();
            this.Stueckliste = new Positions();
        }

        public Variables Variables { get; set; }

        public Positions HauptArtikel { get; set; }

        public Positions ZusatzArtikel { get; set; }

        public Positions SonderArtikel { get; set; }

        public Positions Stueckliste { get; set; }
    }

    public class Variables
    {
        public Variables()
        {
            KeyValueList = new List<Input>();
        }
        public Variables(List<Input> keyValueList)
        {
            KeyValueList = keyValueList;
        }

        public List<Input> KeyValueList { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;

            Variables variables = (Variables)obj;

            if (this.KeyValueList.Count != variables.KeyValueList.Count)
                return false;

            // Because the sizes are equal, checking only the other list's elements is enough: if
            // the multisets differ, some element of the other list occurs more often there.
            // Example: this [a,a,b] against other [a,b,b] fails at a, with counts 2 against 1.
            foreach (var keyValue in variables.KeyValueList)
                if(this.KeyValueList.FindAll(k => k.Equals(keyValue)).Count != variables.KeyValueList.FindAll(k => k.Equals(keyValue)).Count)
                    return false;

            return true;
        }

        public override int GetHashCode()
        {
            int hash = 0;
            // XOR ignores order, matching Equals, but equal pairs cancel, so [a,a] hashes to 0
            // just like an empty list.
            foreach (var keyValue in KeyValueList)
                hash ^= keyValue.GetHashCode();
            return hash;
        }
    }

    public class XmlPosition
    {
        public string Articlenumber { get; set; }

        public double Quantity { get; set; }

        public string Description { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;

            XmlPosition position = (XmlPosition)obj;

            // Articlenumber on this instance must be non-null, since both Equals and GetHashCode
            // call methods on it; quantities compare by exact double equality.
            if (Description == null)
            {
                if (position.Description != null)
                    return false;
                if (Articlenumber.Equals(position.Articlenumber))                
                    return Quantity.Equals(position.Quantity);
                return false;
            }
            else
            {
                if (Articlenumber.Equals(position.Articlenumber))
                    if (Quantity.Equals(position.Quantity))
                        return Description.Equals(position.Description);                
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Leaves Description out when it is null, so positions that are equal under Equals
            // hash alike.
            if(Description == null)
                return Articlenumber.GetHashCode() ^ Quantity.GetHashCode();
            return Articlenumber.GetHashCode() ^ Quantity.GetHashCode() ^ Description.GetHashCode();
        }
    }

    public class Positions
    {
        public Positions()
        {
            PositionList = new List<XmlPosition>();
        }
        public Positions(List<XmlPosition> positionList)
        {
            PositionList = positionList;
        }

        public List<XmlPosition> PositionList { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;

            Positions positions = (Positions)obj;

            if (this.PositionList.Count != positions.PositionList.Count)
                return false;

            // Same multiset check as Variables.Equals, using XmlPosition.Equals for each element.
            foreach (var position in positions.PositionList)
                if (this.PositionList.FindAll(p => p.Equals(position)).Count != positions.PositionList.FindAll(p => p.Equals(position)).Count)
                    return false;

            return true;
        }

        public override int GetHashCode()
        {
            int hash = 0;
            foreach (var position in PositionList)
                hash ^= position.GetHashCode();
            return hash;
        }
    }
}
