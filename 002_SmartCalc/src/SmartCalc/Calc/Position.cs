/*
 * Represents one line of a calculation: an article, a quantity and a percentage discount, from
 * which it derives rounded unit and total prices and the total weight. Partslist expands the line
 * into the article's parts with scaled, rounded quantities, or else into a single copy of the
 * line. Equality looks only at the article.
 */
using System;
using System.Collections.Generic;

namespace SmartCalc.Calc
{
    public class Position : IEquatable<Position>
    {
        private string _description;

        public Position()
        {
            Info = "";
            _description = "";
            Article = new Article();
        }

        /// <summary>
        /// These two constructors leave Info and the stored description null and Discount at 0; the
        /// Description getter and ToString both handle the nulls.
        /// </summary>
        public Position(Article article, double quantity)
        {
            Article = article;
            Quantity = quantity;
        }

        public Position(Article article, string description)
        {
            Article = article;
            Description = description;
        }

        public string Info { get; set; }

        public Article Article { get; set; }

        public double Quantity { get; set; }

        public decimal Discount { get; set; }

        public string Description
        {
            get
            {
                if (_description == null || _description.Equals(""))
                    return Article.Description;
                else
                    return _description;
            }
            set { _description = value; }
        }

        public decimal Singleprice
        {
            get
            {
                if (Article == null)
                    return 0;
                // Discount is a percentage, and the result is rounded to cents with Math.Round's
                // default banker's rounding. Example: price 19.99 with discount 10 gives 17.991,
                // returned as 17.99.
                return Math.Round(Article.Price * (100 - Discount) / 100, 2);
            }
        }

        public decimal Totalprice
        {
            get { 
                if (Article == null)
                    return 0;
                // Multiplies the already rounded unit price, so quantity 3 at 17.99 gives 53.97.
                return Math.Round((decimal)Quantity * Singleprice, 2);
            }
        }

        public double Totalweight
        {
            get
            {
                if (Article == null)
                    return 0;
                return Quantity * (double)Article.Weight;
            }
        }

        public List<Position> Partslist
        {
            get
            {
                var partlist = new List<Position>();
                double quantity;
                if (Article.PrintParts && Article.Partslist.Count > 0)
                {
                    foreach (Part part in Article.Partslist)
                    {
                        // Rounding codes: K rounds to the nearest value with halves away from
                        // zero, F rounds away from zero, B rounds toward zero, and any other code
                        // keeps the fraction. Example: quantity 2.5 times part quantity 1.5 is
                        // 3.75, giving 4, 4 and 3; for -3.75, F gives -4 and B gives -3.
                        quantity = Quantity * (double)part.Quantity;
                        if (part.Rounding == "K")
                            quantity = Math.Round(quantity, MidpointRounding.AwayFromZero);
                        else if (part.Rounding == "F")
                        {
                            if (quantity > 0)
                                quantity = Math.Ceiling(quantity);
                            else
                                quantity = Math.Floor(quantity);
                        }
                        else if (part.Rounding == "B")
                        {
                            if (quantity > 0)
                                quantity = Math.Floor(quantity);
                            else
                                quantity = Math.Ceiling(quantity);
                        }
                        partlist.Add(new Position(part.Element, quantity));
                    }
                }
                else
                    partlist.Add(new Position(Article, Quantity));
                return partlist;
            }
        }

        public override string ToString()
        {
            if (Article == null)
                return "";

            if (Info != null)
                return String.Format("{0}, {1}, {2}, {3}", Info.PadLeft(4), Article.ToString(), Quantity.ToString(), Totalprice.ToString());
            else
                return String.Format("{0}, {1}, {2}, {3}", "INFO", Article.ToString(), Quantity.ToString(), Totalprice.ToString());
        }

        public bool Equals(Position other)
        {
            return Article.Equals(other.Article);
        }
    }
}
