/*
 * Entity for one parts-list row, linking a Stueckliste to an Element with a quantity in Menge.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SmartCalc.Calc.EntityFramework
{
    public class ArtikelStueckliste
    {
        /// <summary>
        /// The key is composite, ordered Stueckliste first and Element second, each limited to 20
        /// characters.
        /// </summary>
        [StringLength(20)]
        [Required]
        [Key]
        [Column(Order = 1)]
        public string Stueckliste { get; set; }

        [StringLength(20)]
        [Required]
        [Key]
        [Column(Order = 2)]
        public string Element { get; set; }

        [Required]
        public decimal Menge { get; set; }

        public string dat_Masse { get; set; }

        public string dat_Rundung { get; set; }
    }
}
