/*
 * Holds one reminder record: title and content, four nullable integer reminder settings, a status,
 * the owning user, and timestamps as strings.
 */
using System;

namespace SeldaTro.Model.Remote.RBO
{
    public class RemindRespRO
    {

        public String Id { get; set; }

        /// <summary>
        /// RegTime is a string, and nothing in this class parses or checks its format.
        /// </summary>
        public String RegTime { get; set; }

        public String Title { get; set; }

        public String Content { get; set; }

        public int? RemindLevel { get; set; }

        public int? RemindOpen { get; set; }

        public int? RemindMinute { get; set; }

        public int? RemindFrequency { get; set; }

        public int? Status { get; set; }

        public String UserId { get; set; }

        public String UserName { get; set; }

        public String AddTime { get; set; }

        public String LastUpdateTime { get; set; }
    }
}
