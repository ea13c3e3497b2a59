/*
 * Pairs an Article with a decimal quantity, dimensions text and rounding text; ToString joins
 * element, quantity and rounding with commas.
 */
namespace SmartCalc.Calc
{
    public class Part
    {
        public Article Element { get; set; }
        public decimal Quantity { get; set; }
        public string Dimensions { get; set; }
        public string Rounding { get; set; }

        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}", Element.ToString(), Quantity.ToString(), Rounding);
        }
    }
}
