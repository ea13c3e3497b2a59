/*
 * Holds one named input per ID and key; only ValueString is stored, while Value also keeps the set
 * object in memory.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SmartCalc.Calc
{
    public class Input
    {
        private object _value;

        [Key]
        [Column(Order = 0)]
        public int ID { get; set; }

        [Key]
        [Column(Order = 1)]
        public string Key { get; set; }

        [NotMapped]
        public object Value
        {
            // After loading, _value is null, so Value gives the stored string instead of the
            // original type.
            get { return _value ?? ValueString; }
            set
            {
                _value = value;
                ValueString = value == null ? null : value.ToString();
            }
        }

        public string ValueString { get; set; }
    }
}
