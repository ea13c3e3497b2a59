/*
 * Entity for a lookup entry keyed by Kennzeichen, with a Bezeichnung text and an integer Sort
 * value.
 */
using System.ComponentModel.DataAnnotations;

namespace SmartCalc.Calc.EntityFramework
{
    public class Setup
    {
        [Key]
        public string Kennzeichen { get; set; }

        public string Bezeichnung { get; set; }

        public int Sort { get; set; }
    }
}
