/*
 * Describes one stored position, a quantity of an article with its description, keyed jointly by
 * ID and article number.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SmartCalc.Calc
{
    public class DtoPosition
    {
        [Key]
        [Column(Order = 0)]
        public long ID { get; set; }

        [Key]
        [Column(Order = 1)]
        public string Articlenumber { get; set; }

        public string Description { get; set; }

        public double Quantity { get; set; }
    }
}
