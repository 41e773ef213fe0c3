/*
 * Holds one expense record: code, icon, name, int type, amounts, the owning user and account by id
 * and name, and timestamps kept as strings rather than DateTime.
 */
namespace SeldaTro.Model.Remote
{
    public class ExpenseRespRO
    {
        public long? RowNum { get; set; }

        public string Id { get; set; }

        public string Code { get; set; }

        public string Icon { get; set; }

        public string Name { get; set; }

        public int Type { get; set; }

        /// <summary>
        /// Money and AccumulateMoney are nullable decimals, so a missing amount stays null rather
        /// than reading as zero.
        /// </summary>
        public decimal? Money { get; set; }

        public decimal? AccumulateMoney { get; set; }

        public string Description { get; set; }

        public string UserId { get; set; }

        public string UserName { get; set; }

        public string AccountId { get; set; }

        public string AccountName { get; set; }

        public string AddTime { get; set; }

        public string LastUpdateTime { get; set; }
    }
}
