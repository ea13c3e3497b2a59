/*
 * Plain holder for calculated price figures, grouped by chimney, chimney variant, chimney parts,
 * chimney top and ESA, each group holding some of list price, price, tax and price with tax, plus
 * discounts, freight and weights. Money values are decimal while both weights are double, so
 * arithmetic mixing them needs an explicit conversion. Nothing here computes or checks the
 * figures, and every one starts at zero.
 */
namespace SmartCalc.Calc
{
    public class Prices
    {
        public decimal DiscountChimney { get; set; }

        public decimal DiscountChimneyTop { get; set; }

        public decimal PriceChimney { get; set; }

        public decimal TaxChimney { get; set; }

        public decimal PriceWithTaxChimney { get; set; }

        public decimal ExtraChargeVariant { get; set; }

        public decimal ExtraPriceChimneyVariant { get; set; }

        public decimal TaxChimneyVariant { get; set; }

        public decimal PriceWithTaxChimneyVariant { get; set; }

        public decimal PriceChimneyParts { get; set; }

        public double WeightChimney { get; set; }

        public double WeightChimneyParts { get; set; }

        public decimal PriceChimneyTopListprice { get; set; }

        public decimal PriceChimneyTop { get; set; }

        public decimal TaxChimneyTop { get; set; }

        public decimal PriceWithTaxChimneyTop { get; set; }

        public decimal PriceESAListprice { get; set; }

        public decimal PriceESA { get; set; }

        public decimal TaxESA { get; set; }

        public decimal PriceWithTaxESA { get; set; }

        public decimal FreightChimney { get; set; }

        public decimal FreightChimneyTop { get; set; }
    }
}
