/*
 * Backs the form for creating or editing a collect order: header fields, drop-down lists, and
 * three row collections for specification lines, placeholder rows and a single summary row. The
 * constructor creates six blank lines linked back to this object, plus the summary row, which is
 * left unlinked. Edits on a line call back into WriteRankSinglePrice and RefreshSummary, and
 * changing ClearingMode reprices the lines through RefreshItemSummary. RefreshSummary and
 * RefreshAfterRemainVolumeSummary index CollectDetailItemSummarys[0], so that collection must keep
 * its constructor-made row.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using SeldaTro.Utils;
using Valnetia.SDK.Extension;

namespace Valnetia.ViewModels.PurchaseSale.Collect
{
    /// <summary>
    /// 收购单新增、编辑视图模型
    /// </summary>
    public class CollectOrderDetailViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Starts true, and WriteRankSinglePrice cascades only while this is true and RankExecuted
        /// is false.
        /// </summary>
        private bool canRankExecuted = true;
        /// <summary>
        /// 是否在单价列编辑（只有改单价时才按档差写其它规格的单价）
        /// </summary>
        public bool CanRankExecuted
        {
            get { return canRankExecuted; }
            set { canRankExecuted = value; NotifyPropertyChanged("CanRankExecuted"); }
        }

        /// <summary>
        /// Only read in this class, by WriteRankSinglePrice, where a true value blocks the
        /// rank-price cascade.
        /// </summary>
        private bool rankExecuted;
        /// <summary>
        /// 档差价是否已执行过
        /// </summary>
        public bool RankExecuted
        {
            get { return rankExecuted; }
            set { rankExecuted = value; NotifyPropertyChanged("RankExecuted"); }
        }

        private string orderId;
        /// <summary>
        /// 订单编号
        /// </summary>
        public string OrderId
        {
            get { return orderId; }
            set { orderId = value; NotifyPropertyChanged("OrderId"); }
        }

        private string orderSn;
        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderSn
        {
            get { return orderSn; }
            set { orderSn = value; NotifyPropertyChanged("OrderSn"); }
        }

        private string farmerId;
        /// <summary>
        /// 农户编号
        /// </summary>
        public string FarmerId
        {
            get { return farmerId; }
            set { farmerId = value; NotifyPropertyChanged("FarmerId"); }
        }

        private string farmerName;
        /// <summary>
        /// 农户名称
        /// </summary>
        public string FarmerName
        {
            get { return farmerName; }
            set { farmerName = value; NotifyPropertyChanged("FarmerName"); }
        }

        private string farmerPhone;
        /// <summary>
        /// 农户电话
        /// </summary>
        public string FarmerPhone
        {
            get { return farmerPhone; }
            set { farmerPhone = value; NotifyPropertyChanged("FarmerPhone"); }
        }

        private string productId;
        /// <summary>
        /// 商品编号
        /// </summary>
        public string ProductId
        {
            get { return productId; }
            set { productId = value; NotifyPropertyChanged("ProductId"); }
        }

        private string shipperId;
        /// <summary>
        /// 收购商编号
        /// </summary>
        public string ShipperId
        {
            get { return shipperId; }
            set { shipperId = value; NotifyPropertyChanged("ShipperId"); }
        }

        private string accountId;
        /// <summary>
        /// 付款账户编号
        /// </summary>
        public string AccountId
        {
            get { return accountId; }
            set { accountId = value; NotifyPropertyChanged("AccountId"); }
        }

        /// <summary>
        /// A DateTime? here, while the list and detail models keep order time as a string.
        /// </summary>
        private DateTime? orderTime;
        /// <summary>
        /// 业务时间
        /// </summary>
        public DateTime? OrderTime
        {
            get { return orderTime; }
            set { orderTime = value; NotifyPropertyChanged("OrderTime"); }
        }

        private string workerId;
        /// <summary>
        /// 开单人编号
        /// </summary>
        public string WorkerId
        {
            get { return workerId; }
            set { workerId = value; NotifyPropertyChanged("WorkerId"); }
        }

        private string workerName;
        /// <summary>
        /// 开单人
        /// </summary>
        public string WorkerName
        {
            get { return workerName; }
            set { workerName = value; NotifyPropertyChanged("WorkerName"); }
        }

        private string remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return remark; }
            set { remark = value; NotifyPropertyChanged("Remark"); }
        }

        private string companyName;
        /// <summary>
        /// 企业名称
        /// </summary>
        public string CompanyName
        {
            get { return companyName; }
            set { companyName = value; NotifyPropertyChanged("CompanyName"); }
        }

        private string contactName;
        /// <summary>
        /// 联系人
        /// </summary>
        public string ContactName
        {
            get { return contactName; }
            set { contactName = value; NotifyPropertyChanged("ContactName"); }
        }

        private string contactPhone;
        /// <summary>
        /// 联系电话
        /// </summary>
        public string ContactPhone
        {
            get { return contactPhone; }
            set { contactPhone = value; NotifyPropertyChanged("ContactPhone"); }
        }

        private string fullAddress;
        /// <summary>
        /// 企业地址
        /// </summary>
        public string FullAddress
        {
            get { return fullAddress; }
            set { fullAddress = value; NotifyPropertyChanged("FullAddress"); }
        }

        private bool isDisplayRemain;
        /// <summary>
        /// 是否显示剩余量
        /// </summary>
        public bool IsDisplayRemain
        {
            get { return isDisplayRemain; }
            set { isDisplayRemain = value; NotifyPropertyChanged("IsDisplayRemain"); }
        }

        /// <summary>
        /// 商品下拉项
        /// </summary>
        public ObservableCollection<ProductViewModel> Products { get; set; } = new ObservableCollection<ProductViewModel>();

        /// <summary>
        /// 付款账户下拉项
        /// </summary>
        public ObservableCollection<AccountViewModel> Accounts { get; set; } = new ObservableCollection<AccountViewModel>();

        /// <summary>
        /// 收购商下拉项
        /// </summary>
        public ObservableCollection<ShipperViewModel> Shippers { get; set; } = new ObservableCollection<ShipperViewModel>();

        /// <summary>
        /// 规格明细行
        /// </summary>
        public ObservableCollection<CollectOrderDetailItemViewModel> CollectDetailItems { get; set; } = new ObservableCollection<CollectOrderDetailItemViewModel>();

        /// <summary>
        /// 补足6行的空行
        /// </summary>
        public ObservableCollection<CollectOrderDetailItemViewModel> CollectDetailItemHolds { get; set; } = new ObservableCollection<CollectOrderDetailItemViewModel>();

        /// <summary>
        /// 合计行
        /// </summary>
        public ObservableCollection<CollectOrderDetailItemViewModel> CollectDetailItemSummarys { get; set; } = new ObservableCollection<CollectOrderDetailItemViewModel>();

        private string clearingMode;
        /// <summary>
        /// 结算方式，改变时重算各行金额
        /// </summary>
        public string ClearingMode
        {
            get { return clearingMode; }
            set
            {
                // Stored first so that any line edit from here on, which reads ClearingMode
                // through RefreshPriceAndVolume, uses the new mode. The repricing itself takes the
                // value as an argument.
                clearingMode = value;
                RefreshItemSummary(value);
                NotifyPropertyChanged("ClearingMode");
            }
        }

        public CollectOrderDetailViewModel()
        {
            for (var i = 0; i < 6; i++)
            {
                // Each blank line gets CollectOrderDetail = this first in the initializer.
                // FeatureName, FeatureId and DataType do not trigger recalculation, so none
                // happens during construction.
                CollectDetailItems.Add(new CollectOrderDetailItemViewModel { CollectOrderDetail = this, FeatureName = "", FeatureId = "", DataType = 2 });
            }
            // The summary row has no CollectOrderDetail, so setting its fields in RefreshSummary
            // never calls back into this object.
            CollectDetailItemSummarys.Add(new CollectOrderDetailItemViewModel { FeatureId = "", FeatureName = "合计", DataType = 3 });
        }

        /// <summary>
        /// 清空上一单的内容
        /// </summary>
        public void Reset()
        {
            // Names and phone become empty strings, while the identifiers become null.
            // ClearingMode, OrderTime, WorkerId and the company fields keep their values.
            FarmerName = string.Empty;
            FarmerPhone = string.Empty;
            FarmerId = string.Empty;
            ProductId = null;
            AccountId = null;
            ShipperId = null;
            Remark = null;
            OrderId = null;
            OrderSn = null;
            // After clearing, Count is 0, so the loop below adds exactly six placeholders to
            // CollectDetailItemHolds. They are unlinked and calculate nothing.
            CollectDetailItems.Clear();
            CollectDetailItemHolds.Clear();
            for (var i = CollectDetailItems.Count; i < 6; i++)
            {
                CollectDetailItemHolds.Add(new CollectOrderDetailItemViewModel());
            }
            // With no lines, the summary's Amount and RemnantVolume become null, and its Volume
            // and Price become 0.
            RefreshSummary();
        }

        /// <summary>
        /// 按结算方式重算各行金额
        /// </summary>
        public void RefreshItemSummary(string mode)
        {
            foreach (var cdi in CollectDetailItems)
            {
                // Lines without a FeatureId or with blank unit price text are skipped and keep
                // their Price. Only Price is assigned, and its setter only notifies, so Volume and
                // the summary row are not recalculated here.
                if (!string.IsNullOrWhiteSpace(cdi.FeatureId) && cdi.UnitPrice.IsNoneBlank())
                {
                    cdi.Price = CalcUtils.MultiplyValue(cdi.UnitPrice.ToDecimal(), cdi.Volume, mode.ToInt());
                }
            }
        }

        /// <summary>
        /// 重算合计行：件数、零头、重量、金额相加，单价 = 总金额 / 总重量
        /// </summary>
        public void RefreshSummary()
        {
            var summary = CollectDetailItemSummarys[0];
            // Blank counts and remnants are left out so the summary shows null, not 0, when no
            // line has a value.
            var amounts = CollectDetailItems.Where(cdi => cdi.Amount.IsNoneBlank()).ToList();
            var remnants = CollectDetailItems.Where(cdi => cdi.RemnantVolume.IsNoneBlank()).ToList();
            // Example: Amount texts "3", blank and "5" give "8", and all blank gives null.
            summary.Amount = amounts.Count > 0 ? amounts.Sum(cdi => cdi.Amount.ToLong()).ToStr() : null;
            summary.RemnantVolume = remnants.Count > 0 ? remnants.Sum(cdi => cdi.RemnantVolume.ToDouble()).ToStr() : null;
            // Volume and Price are summed over every line, blank ones included, because they are
            // non-nullable numbers.
            summary.Volume = CollectDetailItems.Sum(cdi => cdi.Volume);
            summary.Price = CollectDetailItems.Sum(cdi => cdi.Price);
            // Average unit price from the totals: Price 200 over Volume 80 gives 2.5 before any
            // rounding DivideRoundValue applies.
            summary.UnitPrice = CalcUtils.DivideRoundValue(summary.Price, summary.Volume).ToStr();
            RefreshAfterRemainVolumeSummary();
        }

        /// <summary>
        /// 改了第一行单价时，其余规格的单价依次按档差价递减
        /// </summary>
        public void WriteRankSinglePrice(CollectOrderDetailItemViewModel itemViewModel)
        {
            // Only an edit on the row with RowId 0 starts the cascade, so edits on other rows
            // leave the remaining unit prices alone.
            if (CanRankExecuted && !RankExecuted && itemViewModel.RowId == 0)
            {
                // Rows are walked in order so that row r−1 already holds its new price. Example:
                // row 0 at 10, row 1 with rank difference 0.5 gets 9.5, and row 2 with 0.3 gets
                // 9.2. A row without a FeatureId or with a zero difference is left as is, and the
                // next row subtracts from that row's unchanged price.
                for (var r = 1; r < CollectDetailItems.Count; r++)
                {
                    var selectItem = CollectDetailItems[r];
                    if (!string.IsNullOrWhiteSpace(selectItem.FeatureId) && selectItem.RankDifferPrice != 0)
                    {
                        // Assigning UnitPrice reruns that row's RefreshPriceAndVolume, which
                        // recalculates its weight and amount, calls back into this method for that
                        // row and refreshes the summary.
                        selectItem.UnitPrice = (CollectDetailItems[r - 1].UnitPrice.ToDecimal() - selectItem.RankDifferPrice).ToStr();
                    }
                }
            }
        }

        /// <summary>
        /// 重算合计行的剩余量与收购后剩余量
        /// </summary>
        public void RefreshAfterRemainVolumeSummary()
        {
            var summary = CollectDetailItemSummarys[0];
            // Enumerable.Sum over double? skips nulls and yields 0 when every value is null, so
            // the summary shows 0 rather than null here.
            summary.RemainVolume = CollectDetailItems.Sum(cdi => cdi.RemainVolume);
            summary.AfterRemainVolume = CollectDetailItems.Sum(cdi => cdi.AfterRemainVolume);
        }
    }
}
