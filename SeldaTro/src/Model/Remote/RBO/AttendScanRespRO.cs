/*
 * Groups a date, a user and a nullable count with a list of AttendRespRO entries for one record.
 */
using System;
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RBO
{
    public class AttendScanRespRO
    {
        public string Date { get; set; }
        public int? RegisterCount { get; set; }
        public String UserId { get; set; }
        public String UserName { get; set; }
        public List<AttendRespRO> AttendList { get; set; }
    }
}
