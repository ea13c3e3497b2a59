/*
 * Price entity keyed by article number and height together, so one article can carry a separate
 * Preis for each Hoehe value.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SmartCalc.Calc.EntityFramework
{
    public class Kaminkopf
    {
        [StringLength(20)]
        [Key]
        [Column(Order = 0)]
        public string Artikelnummer { get; set; }

        [Key]
        [Column(Order = 1)]
        public int Hoehe { get; set; }

        [Required]
        public decimal Preis { get; set; }
    }
}
