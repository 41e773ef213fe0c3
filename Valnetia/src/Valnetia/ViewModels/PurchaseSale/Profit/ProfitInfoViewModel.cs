/*
 * Describes one row of the profit table, either a single product feature or the total row that
 * ProfitTableViewModel.RefreshSumData builds. Volumes are double, while amounts and average prices
 * are decimal, and every setter stores the value and then notifies with the property name.
 * RefreshSumData adds up the volume and amount properties across rows. It does not add the per-row
 * averages or rates; it recomputes the total's averages and both rates from those sums, because
 * averages and percentages cannot be summed.
 */
namespace Valnetia.ViewModels.PurchaseSale.Profit
{
    /// <summary>
    /// 利润表的一行（一个规格或合计）
    /// </summary>
    public class ProfitInfoViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Left null on the total row, which sets only FeatureName among the text fields.
        /// </summary>
        private string productId;
        /// <summary>
        /// 商品编号
        /// </summary>
        public string ProductId
        {
            get { return productId; }
            set { productId = value; NotifyPropertyChanged("ProductId"); }
        }

        private string productName;
        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName
        {
            get { return productName; }
            set { productName = value; NotifyPropertyChanged("ProductName"); }
        }

        private string featureId;
        /// <summary>
        /// 规格编号
        /// </summary>
        public string FeatureId
        {
            get { return featureId; }
            set { featureId = value; NotifyPropertyChanged("FeatureId"); }
        }

        private string featureName;
        /// <summary>
        /// 规格名称
        /// </summary>
        public string FeatureName
        {
            get { return featureName; }
            set { featureName = value; NotifyPropertyChanged("FeatureName"); }
        }

        /// <summary>
        /// A double, unlike the decimal amounts, so sums of volumes pass through floating point,
        /// and the average prices divide a decimal by a double.
        /// </summary>
        private double exchangeCollectVolume;
        /// <summary>
        /// 收购重量
        /// </summary>
        public double ExchangeCollectVolume
        {
            get { return exchangeCollectVolume; }
            set { exchangeCollectVolume = value; NotifyPropertyChanged("ExchangeCollectVolume"); }
        }

        private decimal exchangeCollectPrice;
        /// <summary>
        /// 收购金额
        /// </summary>
        public decimal ExchangeCollectPrice
        {
            get { return exchangeCollectPrice; }
            set { exchangeCollectPrice = value; NotifyPropertyChanged("ExchangeCollectPrice"); }
        }

        /// <summary>
        /// For the total row this is ExchangeCollectPrice divided by ExchangeCollectVolume; for
        /// example, 1000 over 400 gives 2.5 before any rounding applied by
        /// CalcUtils.DivideRoundValue.
        /// </summary>
        private decimal exchangeCollectAvgPrice;
        /// <summary>
        /// 收购均价
        /// </summary>
        public decimal ExchangeCollectAvgPrice
        {
            get { return exchangeCollectAvgPrice; }
            set { exchangeCollectAvgPrice = value; NotifyPropertyChanged("ExchangeCollectAvgPrice"); }
        }

        private double exchangeSaleVolume;
        /// <summary>
        /// 出售重量
        /// </summary>
        public double ExchangeSaleVolume
        {
            get { return exchangeSaleVolume; }
            set { exchangeSaleVolume = value; NotifyPropertyChanged("ExchangeSaleVolume"); }
        }

        private decimal exchangeSalePrice;
        /// <summary>
        /// 出售金额
        /// </summary>
        public decimal ExchangeSalePrice
        {
            get { return exchangeSalePrice; }
            set { exchangeSalePrice = value; NotifyPropertyChanged("ExchangeSalePrice"); }
        }

        /// <summary>
        /// The total row computes it the same way, from the summed sale amount and sale volume.
        /// </summary>
        private decimal exchangeSaleAvgPrice;
        /// <summary>
        /// 出售均价
        /// </summary>
        public decimal ExchangeSaleAvgPrice
        {
            get { return exchangeSaleAvgPrice; }
            set { exchangeSaleAvgPrice = value; NotifyPropertyChanged("ExchangeSaleAvgPrice"); }
        }

        private double remainVolume;
        /// <summary>
        /// 剩余重量
        /// </summary>
        public double RemainVolume
        {
            get { return remainVolume; }
            set { remainVolume = value; NotifyPropertyChanged("RemainVolume"); }
        }

        private decimal remainPrice;
        /// <summary>
        /// 剩余货值
        /// </summary>
        public decimal RemainPrice
        {
            get { return remainPrice; }
            set { remainPrice = value; NotifyPropertyChanged("RemainPrice"); }
        }

        /// <summary>
        /// On the total row this is RemainPrice divided by RemainVolume.
        /// </summary>
        private decimal remainAvgPrice;
        /// <summary>
        /// 剩余均价
        /// </summary>
        public decimal RemainAvgPrice
        {
            get { return remainAvgPrice; }
            set { remainAvgPrice = value; NotifyPropertyChanged("RemainAvgPrice"); }
        }

        /// <summary>
        /// Summed straight across rows for the total, like RemainActualCost.
        /// </summary>
        private decimal remainProfitLossCost;
        /// <summary>
        /// 剩余盈亏成本
        /// </summary>
        public decimal RemainProfitLossCost
        {
            get { return remainProfitLossCost; }
            set { remainProfitLossCost = value; NotifyPropertyChanged("RemainProfitLossCost"); }
        }

        private decimal remainActualCost;
        /// <summary>
        /// 剩余实际成本
        /// </summary>
        public decimal RemainActualCost
        {
            get { return remainActualCost; }
            set { remainActualCost = value; NotifyPropertyChanged("RemainActualCost"); }
        }

        /// <summary>
        /// The total row derives both ProfitLossRate and ProfitRate from this sum together with the
        /// summed ExchangeSalePrice.
        /// </summary>
        private decimal profitLossPrice;
        /// <summary>
        /// 盈亏金额
        /// </summary>
        public decimal ProfitLossPrice
        {
            get { return profitLossPrice; }
            set { profitLossPrice = value; NotifyPropertyChanged("ProfitLossPrice"); }
        }

        /// <summary>
        /// A percentage on the total row, based on cost: a sale amount of 1200 and a profit of 200
        /// give 200 × 100 ÷ (1200 − 200) = 20.
        /// </summary>
        private double profitLossRate;
        /// <summary>
        /// 盈亏率
        /// </summary>
        public double ProfitLossRate
        {
            get { return profitLossRate; }
            set { profitLossRate = value; NotifyPropertyChanged("ProfitLossRate"); }
        }

        /// <summary>
        /// Also a percentage on the total row, but based on the sale amount: with the same numbers,
        /// 200 × 100 ÷ 1200 ≈ 16.67 before the helper's rounding.
        /// </summary>
        private double profitRate;
        /// <summary>
        /// 利润率
        /// </summary>
        public double ProfitRate
        {
            get { return profitRate; }
            set { profitRate = value; NotifyPropertyChanged("ProfitRate"); }
        }

        /// <summary>
        /// Summed across rows for the total, like the other amounts.
        /// </summary>
        private decimal totalAssetPrice;
        /// <summary>
        /// 总资产
        /// </summary>
        public decimal TotalAssetPrice
        {
            get { return totalAssetPrice; }
            set { totalAssetPrice = value; NotifyPropertyChanged("TotalAssetPrice"); }
        }
    }
}
