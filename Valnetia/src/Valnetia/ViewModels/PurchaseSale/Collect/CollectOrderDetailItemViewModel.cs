/*
 * Holds one editable specification line of a collect order, linked to its owning
 * CollectOrderDetailViewModel. The user-typed unit price, piece count, weight per piece and
 * remnant are strings. Changing any of them reruns RefreshPriceAndVolume, which derives Volume and
 * Price, may cascade rank prices and refreshes the owner's summary row. Setting Volume or
 * RemainVolume reruns RefreshAfterRemainVolume. Both refresh methods do nothing while
 * CollectOrderDetail is null, which keeps summary and placeholder rows out of the calculation.
 */
using SeldaTro.Utils;
using Valnetia.SDK.Extension;

namespace Valnetia.ViewModels.PurchaseSale.Collect
{
    /// <summary>
    /// 收购单明细行视图模型
    /// </summary>
    public class CollectOrderDetailItemViewModel : PropertyChangedBase
    {
        /// <summary>
        /// 行号
        /// </summary>
        public int RowId { get; set; }

        /// <summary>
        /// 固定单价
        /// </summary>
        public decimal FixSinglePrice { get; set; }

        /// <summary>
        /// 档差价
        /// </summary>
        public decimal RankDifferPrice { get; set; }

        /// <summary>
        /// 预录的每件重量
        /// </summary>
        public double PrepareSingleVolume { get; set; }

        /// <summary>
        /// 所属订单（合计行、空行为空，不参与计算）
        /// </summary>
        public CollectOrderDetailViewModel CollectOrderDetail { get; set; }

        private string id;
        /// <summary>
        /// 明细编号
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; NotifyPropertyChanged("Id"); }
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

        private decimal price;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal Price
        {
            get { return price; }
            set { price = value; NotifyPropertyChanged("Price"); }
        }

        private int dataType;
        /// <summary>
        /// 行类型：1规格 2空行 3合计
        /// </summary>
        public int DataType
        {
            get { return dataType; }
            set { dataType = value; NotifyPropertyChanged("DataType"); }
        }

        private string unitPrice;
        /// <summary>
        /// 单价
        /// </summary>
        public string UnitPrice
        {
            get { return unitPrice; }
            // The field is assigned before RefreshPriceAndVolume runs, so the recalculation reads
            // the new text. Amount, SingleVolume and RemnantVolume follow the same order.
            set { unitPrice = value; RefreshPriceAndVolume(); NotifyPropertyChanged("UnitPrice"); }
        }

        private string amount;
        /// <summary>
        /// 件数
        /// </summary>
        public string Amount
        {
            get { return amount; }
            set { amount = value; RefreshPriceAndVolume(); NotifyPropertyChanged("Amount"); }
        }

        private string singleVolume;
        /// <summary>
        /// 每件重量
        /// </summary>
        public string SingleVolume
        {
            get { return singleVolume; }
            set { singleVolume = value; RefreshPriceAndVolume(); NotifyPropertyChanged("SingleVolume"); }
        }

        private string remnantVolume;
        /// <summary>
        /// 零头
        /// </summary>
        public string RemnantVolume
        {
            get { return remnantVolume; }
            set { remnantVolume = value; RefreshPriceAndVolume(); NotifyPropertyChanged("RemnantVolume"); }
        }

        private double volume;
        /// <summary>
        /// 重量
        /// </summary>
        public double Volume
        {
            get { return volume; }
            // Set by RefreshPriceAndVolume, and in turn triggers RefreshAfterRemainVolume, so the
            // after-collection remainder follows every weight change.
            set { volume = value; RefreshAfterRemainVolume(); NotifyPropertyChanged("Volume"); }
        }

        private double? remainVolume;
        /// <summary>
        /// 剩余量
        /// </summary>
        public double? RemainVolume
        {
            get { return remainVolume; }
            set { remainVolume = value; RefreshAfterRemainVolume(); NotifyPropertyChanged("RemainVolume"); }
        }

        private double? afterRemainVolume;
        /// <summary>
        /// 收购后剩余量
        /// </summary>
        public double? AfterRemainVolume
        {
            get { return afterRemainVolume; }
            set { afterRemainVolume = value; NotifyPropertyChanged("AfterRemainVolume"); }
        }

        /// <summary>
        /// 空值填为0（表格不显示null）
        /// </summary>
        public void RefreshZeroForNull()
        {
            // Each assignment goes through a setter. Filling any of the four text fields therefore
            // reruns RefreshPriceAndVolume and refreshes the owner's summary once per filled
            // field. Filling RemainVolume reruns RefreshAfterRemainVolume.
            if (UnitPrice.IsBlank()) UnitPrice = "0";
            if (SingleVolume.IsBlank()) SingleVolume = "0";
            if (Amount.IsBlank()) Amount = "0";
            if (RemnantVolume.IsBlank()) RemnantVolume = "0";
            if (!RemainVolume.HasValue) RemainVolume = 0;
        }

        /// <summary>
        /// 重量 = 每件重量 × 件数 + 零头，金额按结算方式由单价 × 重量算出
        /// </summary>
        public void RefreshPriceAndVolume()
        {
            // Without this guard the summary row would recurse: RefreshSummary sets
            // summary.Amount, whose setter would call RefreshPriceAndVolume and then
            // RefreshSummary again.
            if (CollectOrderDetail != null)
            {
                // Example: SingleVolume "2.5", Amount "4" and RemnantVolume "1" give 2.5 × 4 + 1 =
                // 11. Assigning Volume here already updates AfterRemainVolume before Price is
                // computed.
                Volume = SingleVolume.ToDouble() * Amount.ToLong() + RemnantVolume.ToDouble();
                // The owner's ClearingMode is passed as an integer along with the unit price and
                // weight. RefreshItemSummary makes the same call without the final argument when
                // the mode changes.
                Price = CalcUtils.MultiplyValue(UnitPrice.ToDecimal(), Volume, CollectOrderDetail.ClearingMode.ToInt(), 0);
                // Rank pricing runs before the summary, so unit prices it rewrites on later rows
                // are included in the totals computed next.
                CollectOrderDetail.WriteRankSinglePrice(this);
                CollectOrderDetail.RefreshSummary();
            }
        }

        /// <summary>
        /// 收购后剩余量 = 剩余量 + 本次收购重量
        /// </summary>
        public void RefreshAfterRemainVolume()
        {
            if (CollectOrderDetail != null)
            {
                // A null RemainVolume counts as 0, so a remaining 20 with Volume 11 gives 31.
                AfterRemainVolume = RemainVolume.GetValueOrDefault() + Volume;
                CollectOrderDetail.RefreshAfterRemainVolumeSummary();
            }
        }
    }
}
