/*
 * Holds one named text input per ID and key; Value is an unmapped alias of ValueString, the stored
 * column.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SmartCalc.Calc
{
    public class InputText
    {
        [Key]
        [Column(Order = 0)]
        public long ID { get; set; }

        [Key]
        [Column(Order = 1)]
        public string Key { get; set; }

        [NotMapped]
        public string Value
        {
            get { return ValueString; }
            set { ValueString = value; }
        }

        public string ValueString { get; set; }
    }
}
