/*
 * Entity Framework entity for one article row, keyed by its Artikelnummer string; the three
 * decimal? columns may be null in the table, while Gewicht and dat_StuecklisteDruck always hold a
 * value.
 */
using System.ComponentModel.DataAnnotations;

namespace SmartCalc.Calc.EntityFramework
{
    public class Artikel
    {
        [Key]
        public string Artikelnummer { get; set; }

        public string BestellnummerKunde { get; set; }

        public string Bezeichnung1 { get; set; }

        public string Basismengeneinheit { get; set; }

        public decimal? dat_KalkPos1 { get; set; }

        public decimal? dat_KalkPos2 { get; set; }

        public decimal? dat_Saeurekitt { get; set; }
        
        public string dat_Masse { get; set; }
        
        public decimal Gewicht { get; set; }

        public short dat_StuecklisteDruck { get; set; }
    }
}
