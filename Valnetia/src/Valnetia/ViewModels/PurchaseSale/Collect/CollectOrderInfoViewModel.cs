/*
 * Holds a saved collect order for display: header text fields, the specification lines, and a
 * one-element summary collection created in the constructor. Reset clears the header and lines and
 * then recomputes the summary. RefreshSummary rebuilds the summary from lines with a non-blank
 * FeatureId. Unlike the editing model, totals here are nullable: a total is null when no line has
 * that value, and the unit price is null unless both weight and money totals exist. Nothing in
 * this class recomputes when a line changes, so RefreshSummary must be called after lines are
 * added or edited.
 */
using System.Collections.ObjectModel;
using System.Linq;
using SeldaTro.Utils;

namespace Valnetia.ViewModels.PurchaseSale.Collect
{
    /// <summary>
    /// 收购单详情视图模型
    /// </summary>
    public class CollectOrderInfoViewModel : PropertyChangedBase
    {
        private string orderId;
        /// <summary>
        /// 订单编号
        /// </summary>
        public string OrderId
        {
            get { return orderId; }
            // As in every setter here, the literal passed to NotifyPropertyChanged must equal the
            // property name for bindings to refresh.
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

        private string productName;
        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName
        {
            get { return productName; }
            set { productName = value; NotifyPropertyChanged("ProductName"); }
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

        private string shipperName;
        /// <summary>
        /// 收购商名称
        /// </summary>
        public string ShipperName
        {
            get { return shipperName; }
            set { shipperName = value; NotifyPropertyChanged("ShipperName"); }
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

        private string accountName;
        /// <summary>
        /// 付款账户名称
        /// </summary>
        public string AccountName
        {
            get { return accountName; }
            set { accountName = value; NotifyPropertyChanged("AccountName"); }
        }

        private string orderTime;
        /// <summary>
        /// 业务时间
        /// </summary>
        public string OrderTime
        {
            get { return orderTime; }
            set { orderTime = value; NotifyPropertyChanged("OrderTime"); }
        }

        private string clearingMode;
        /// <summary>
        /// 结算方式
        /// </summary>
        public string ClearingMode
        {
            get { return clearingMode; }
            set { clearingMode = value; NotifyPropertyChanged("ClearingMode"); }
        }

        /// <summary>
        /// A display name kept alongside the mode code, and neither is derived from the other in
        /// this class.
        /// </summary>
        private string clearingModeName;
        /// <summary>
        /// 结算方式名称
        /// </summary>
        public string ClearingModeName
        {
            get { return clearingModeName; }
            set { clearingModeName = value; NotifyPropertyChanged("ClearingModeName"); }
        }

        /// <summary>
        /// Only the worker's name is kept, while the editing model also has WorkerId.
        /// </summary>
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

        /// <summary>
        /// 规格明细行
        /// </summary>
        public ObservableCollection<CollectOrderInfoItemViewModel> CollectInfoItems { get; set; } = new ObservableCollection<CollectOrderInfoItemViewModel>();

        /// <summary>
        /// 合计行
        /// </summary>
        public ObservableCollection<CollectOrderInfoItemViewModel> CollectInfoItemSummarys { get; set; } = new ObservableCollection<CollectOrderInfoItemViewModel>();

        public CollectOrderInfoViewModel()
        {
            // RefreshSummary reads CollectInfoItemSummarys[0], so this row must stay first in the
            // collection.
            CollectInfoItemSummarys.Add(new CollectOrderInfoItemViewModel { FeatureId = "", FeatureName = "合计", DataType = 3 });
        }

        /// <summary>
        /// 清空上一单的内容
        /// </summary>
        public void Reset()
        {
            // A chained assignment sets each property through its setter from right to left, so
            // every one still raises PropertyChanged.
            FarmerId = FarmerName = FarmerPhone = string.Empty;
            // OrderId, ClearingMode, ClearingModeName, WorkerName and the company and contact
            // fields are not cleared here and keep the previous order's values.
            OrderSn = ProductId = ProductName = ShipperId = ShipperName = AccountId = AccountName = OrderTime = Remark = null;
            CollectInfoItems.Clear();
            // With no lines left, every summary total becomes null, including the unit price.
            RefreshSummary();
        }

        /// <summary>
        /// 重算合计行：件数、零头、重量、金额相加，单价 = 总金额 / 总重量
        /// </summary>
        public void RefreshSummary()
        {
            var summary = CollectInfoItemSummarys[0];
            // Lines without a FeatureId add nothing to any total.
            var items = CollectInfoItems.Where(cdi => !string.IsNullOrWhiteSpace(cdi.FeatureId)).ToList();
            // The Any check keeps the total null when no line has a value, where Enumerable.Sum
            // alone would return 0. Example: amounts 3, null and 5 give 8, and all null gives
            // null.
            summary.Amount = items.Any(cdi => cdi.Amount != null) ? items.Sum(cdi => cdi.Amount) : null;
            summary.RemnantVolume = items.Any(cdi => cdi.RemnantVolume != null) ? items.Sum(cdi => cdi.RemnantVolume) : null;
            // Each total applies the rule on its own, so a line with a null Volume is left out of
            // the weight sum while its Price still counts.
            summary.Volume = items.Any(cdi => cdi.Volume != null) ? items.Sum(cdi => cdi.Volume) : null;
            // Price sums decimal? values, so money stays decimal through the division that
            // follows.
            summary.Price = items.Any(cdi => cdi.Price != null) ? items.Sum(cdi => cdi.Price) : null;
            // The unit price is computed only when both totals exist. Example: Price 200 and
            // Volume 80 give 2.5 before DivideRoundValue's rounding.
            summary.UnitPrice = summary.Volume == null || summary.Price == null ? (decimal?)null
                : CalcUtils.DivideRoundValue(summary.Price.Value, summary.Volume.Value);
        }
    }
}
