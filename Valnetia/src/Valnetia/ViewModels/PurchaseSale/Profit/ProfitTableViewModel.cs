/*
 * Backs the profit table page: a date range that defaults to the current year, dropdown option
 * lists, the per-feature profit rows in ProfitInfoList, and a separate one-row collection for
 * their total. After the rows are loaded or changed, RefreshSumData must be called to rebuild the
 * total. Keeping the total outside ProfitInfoList stops it from being counted again on the next
 * refresh.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using SeldaTro.Utils;

namespace Valnetia.ViewModels.PurchaseSale.Profit
{
    /// <summary>
    /// 利润表页视图模型
    /// </summary>
    public class ProfitTableViewModel : PropertyChangedBase
    {
        private string companyName;
        /// <summary>
        /// 企业名称
        /// </summary>
        public string CompanyName
        {
            get { return companyName; }
            set { companyName = value; NotifyPropertyChanged("CompanyName"); }
        }

        private DateTime? startDateTime;
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime? StartDateTime
        {
            get { return startDateTime; }
            set { startDateTime = value; NotifyPropertyChanged("StartDateTime"); }
        }

        private DateTime? endDateTime;
        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime? EndDateTime
        {
            get { return endDateTime; }
            set { endDateTime = value; NotifyPropertyChanged("EndDateTime"); }
        }

        /// <summary>
        /// 收购商下拉项
        /// </summary>
        public ObservableCollection<ShipperViewModel> Shippers { get; set; } = new ObservableCollection<ShipperViewModel>();

        /// <summary>
        /// 商品下拉项
        /// </summary>
        public ObservableCollection<ProductViewModel> Products { get; set; } = new ObservableCollection<ProductViewModel>();

        /// <summary>
        /// 规格下拉项
        /// </summary>
        public ObservableCollection<ProductFeatureViewModel> ProductFeatures { get; set; } = new ObservableCollection<ProductFeatureViewModel>();

        /// <summary>
        /// 各规格的利润
        /// </summary>
        public ObservableCollection<ProfitInfoViewModel> ProfitInfoList { get; set; } = new ObservableCollection<ProfitInfoViewModel>();

        /// <summary>
        /// 合计行
        /// </summary>
        public ObservableCollection<ProfitInfoViewModel> SumProfitInfoList { get; set; } = new ObservableCollection<ProfitInfoViewModel>();

        /// <summary>
        /// Calls Reset so that a new instance starts with both dates filled instead of null; the
        /// setters fire notifications during construction.
        /// </summary>
        public ProfitTableViewModel()
        {
            Reset();
        }

        /// <summary>
        /// 查询时间回到本年
        /// </summary>
        public void Reset()
        {
            // Both dates come from DateUtils, so the range is whatever BeginOfCurrentYear and
            // EndOfCurrentYear return at the time of the call.
            StartDateTime = DateUtils.BeginOfCurrentYear();
            EndDateTime = DateUtils.EndOfCurrentYear();
        }

        /// <summary>
        /// 重算合计行：重量、金额相加，均价 = 金额 / 重量
        /// </summary>
        public void RefreshSumData()
        {
            // Copies the rows first, so each sum iterates a fixed snapshot. With an empty list
            // every sum is zero, so every divisor below is zero, and the averages and rates then
            // depend on how CalcUtils.DivideRoundValue treats a zero divisor.
            var list = ProfitInfoList.ToList();
            var sum = new ProfitInfoViewModel
            {
                FeatureName = "合计",
                ExchangeCollectVolume = list.Sum(x => x.ExchangeCollectVolume),
                ExchangeCollectPrice = list.Sum(x => x.ExchangeCollectPrice),
                ExchangeSaleVolume = list.Sum(x => x.ExchangeSaleVolume),
                ExchangeSalePrice = list.Sum(x => x.ExchangeSalePrice),
                RemainVolume = list.Sum(x => x.RemainVolume),
                RemainPrice = list.Sum(x => x.RemainPrice),
                RemainProfitLossCost = list.Sum(x => x.RemainProfitLossCost),
                RemainActualCost = list.Sum(x => x.RemainActualCost),
                ProfitLossPrice = list.Sum(x => x.ProfitLossPrice),
                TotalAssetPrice = list.Sum(x => x.TotalAssetPrice)
            };
            // Averages come from the summed amount and volume rather than from averaging the rows,
            // so they are weighted by volume: rows of 100 for 40 and 900 for 360 give 1000 ÷ 400 =
            // 2.5.
            sum.ExchangeCollectAvgPrice = CalcUtils.DivideRoundValue(sum.ExchangeCollectPrice, sum.ExchangeCollectVolume);
            sum.ExchangeSaleAvgPrice = CalcUtils.DivideRoundValue(sum.ExchangeSalePrice, sum.ExchangeSaleVolume);
            sum.RemainAvgPrice = CalcUtils.DivideRoundValue(sum.RemainPrice, sum.RemainVolume);
            // 盈亏率 = 盈亏 ÷ 已售成本（出售金额 - 盈亏），利润率 = 盈亏 ÷ 出售金额，同各行为百分数
            sum.ProfitLossRate = (double)CalcUtils.DivideRoundValue(sum.ProfitLossPrice * 100, sum.ExchangeSalePrice - sum.ProfitLossPrice);
            // The result is cast because the rate properties are double.
            sum.ProfitRate = (double)CalcUtils.DivideRoundValue(sum.ProfitLossPrice * 100, sum.ExchangeSalePrice);
            // Clearing before adding leaves exactly one total row in the collection after each
            // call.
            SumProfitInfoList.Clear();
            SumProfitInfoList.Add(sum);
        }
    }
}
