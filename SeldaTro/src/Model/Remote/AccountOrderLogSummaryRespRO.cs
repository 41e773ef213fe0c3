/*
 * Carries summary totals for account order logs: an int count and three decimal amounts, all
 * reading 0 when unset.
 */
namespace SeldaTro.Model.Remote
{
    public class AccountOrderLogSummaryRespRO
    {
        public int OrderCount { get; set; }

        public decimal InComePrice { get; set; }

        public decimal ExpendPrice { get; set; }

        public decimal RemainPrice { get; set; }

    }
}
