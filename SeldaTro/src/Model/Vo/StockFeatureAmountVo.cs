/*
 * Pairs a feature's id and name with its whole-number amount.
 */
namespace SeldaTro.Model.Vo
{
    public class StockFeatureAmountVo
    {
        public string FeatureId { get; set; }

        public string FeatureName { get; set; }
        
        public long Amount { get; set; }
    }
}
