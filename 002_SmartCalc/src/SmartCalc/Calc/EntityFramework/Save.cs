/*
 * Entity for a saved calculation holding customer, building project and chimney text, optional
 * discount and freight values, and its dates kept as strings.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace SmartCalc.Calc.EntityFramework
{
    public class Save
    {
        [Key]
        public long ID { get; set; }
        
        public string Customer { get; set; }
        
        public string BuildingProject { get; set; }  
        
        public string Chimney { get; set; }
        
        public string Date { get; set; }

        /// <summary>
        /// Date is parsed again on each read with the current culture, so a null or unparseable
        /// Date throws whenever SortDate is used.
        /// </summary>
        public DateTime SortDate {
            get
            {
                return DateTime.Parse(Date);
            }
        }

        public decimal? DiscountChimney { get; set; }

        public decimal? DiscountChimneyTop { get; set; }

        public decimal? FreightChimney { get; set; }

        public decimal? FreightChimneyTop { get; set; }

        public string Created { get; set; }
    }
}
