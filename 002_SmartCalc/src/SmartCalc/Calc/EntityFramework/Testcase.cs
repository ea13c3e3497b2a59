/*
 * Entity for a stored test case with creation time, user id, status, input key-value pairs and
 * three position lists, whose table mapping is set up in SmartCalcDb.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SmartCalc.Calc.EntityFramework
{
    public class Testcase
    {
        [Key]
        public int ID { get; set; }
        public DateTime Created { get; set; }
        public int UserId { get; set; }
        public string Status { get; set; }

        public List<Input> KeyValueList { get; set; }
        public List<DtoPosition> PositionList { get; set; }
        public List<DtoPosition> PartList { get; set; }
        public List<DtoPosition> SpecialList { get; set; }
    }
}
