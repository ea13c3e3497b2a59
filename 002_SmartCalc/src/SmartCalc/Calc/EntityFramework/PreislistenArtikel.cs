/*
 * Entity for one article's unit price in a price list; rows are grouped by ListeID, so the same
 * Artikelnummer can appear in several lists with different Einzelpreis values, each row told apart
 * by ID.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SmartCalc.Calc.EntityFramework
{
    public class PreislistenArtikel
    {
        [Required]
        [Key]
        public int ID { get; set; }

        [Required]
        public int ListeID { get; set; }

        [StringLength(20)]
        [Required]
        public string Artikelnummer { get; set; }

        [Required]
        public decimal Einzelpreis { get; set; }
    }
}
