/*
 * Plain record for one account, holding its text fields, three decimal prices, and int Enabled and
 * Deleted fields rather than bools.
 */
namespace SeldaTro.Model.Vo
{
    public class AccountVo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public int Enabled { get; set; }
        public string Description { get; set; }
        public decimal OriginPrice { get; set; }
        public decimal RemainPrice { get; set; }
        public decimal RealPrice { get; set; }
        /// <summary>
        /// Both timestamps are strings, so no parsing or time zone handling happens in this class.
        /// </summary>
        public string AddTime { get; set; }
        public string LastUpdateTime { get; set; }
        public int Deleted { get; set; }
    }
}
