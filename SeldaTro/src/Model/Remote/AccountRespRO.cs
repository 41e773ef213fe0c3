/*
 * Describes one account. Its three price amounts and Enabled are nullable, so an absent value
 * stays null rather than becoming zero, and both timestamps are plain strings.
 */
namespace SeldaTro.Model.Remote
{
    public class AccountRespRO
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public decimal? OriginPrice { get; set; }

        public decimal? RemainPrice { get; set; }

        public decimal? RealPrice { get; set; }

        public string Description { get; set; }

        public int? Enabled { get; set; }

        public string AddTime { get; set; }

        public string LastUpdateTime { get; set; }
    }
}
