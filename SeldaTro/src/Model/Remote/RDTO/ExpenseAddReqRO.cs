/*
 * Request body for adding an expense: code, integer type, amount, user and account ids and names,
 * and timestamps as strings.
 */
using System;

namespace SeldaTro.Model.Remote.RDTO
{
    public class ExpenseAddReqRO
    {
        public string Code { get; set; }
        public int Type { get; set; }
        /// <summary>
        /// Money is nullable, so null marks an unset amount rather than 0.
        /// </summary>
        public decimal? Money { get; set; }
        public string Description { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
        public string AccountId { get; set; }
        public string PurchaserId { get; set; }
        public string AccountName { get; set; }
        public string AddTime { get; set; } 
        public string LastUpdateTime { get; set; }
    }
}
