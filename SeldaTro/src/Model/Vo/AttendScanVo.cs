/*
 * Groups the attendance entries for one date and one user, with a nullable register count and a
 * list that stays null until assigned.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    public class AttendScanVo
    {
        public string Date { get; set; }
        public int? RegisterCount { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
        public List<AttendVo> AttendList { get; set; }
    }
}
