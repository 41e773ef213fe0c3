/*
 * Holds the editable state of a sale order: header values, lookup lists, a grid of feature rows
 * and a single total row. Rows are SaleOrderDetailItemViewModel instances that keep some values as
 * text and others as nullable numbers; the constructor creates six blank rows linked back to this
 * object, plus the total row. Setting ClearingMode reprices each row that has a unit price and a
 * volume. RefreshSummary then totals the rows into the total row and derives an average unit
 * price. WriteRankSinglePrice fills the unit prices of later rows from the first row using each
 * row's RankDifferPrice. Properties with a backing field raise PropertyChanged under a hard-coded
 * name, so renaming a property means updating that string too.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SeldaTro.Utils;
using Valnetia.SDK.Extension;

namespace Valnetia.ViewModels.PurchaseSale.Sale
{
    public class SaleOrderDetailViewModel : PropertyChangedBase
    {
        private int actionMode;
        private string orderId;
        private string orderSn;
        /// <summary>
        /// farmerId, farmerName and farmerPhone back the BuyerId, BuyerName and BuyerPhone
        /// properties.
        /// </summary>
        private string farmerId;
        private string farmerName;
        private string farmerPhone;
        private string productId;
        private string shipperId;
        private string accountId;
        private DateTime? orderTime;
        private string _clearingMode;
        private string workerName;
        private string workerId;
        private string remark;
        private string companyName;
        private string contactPhone;
        private string contactName;
        private string fullAddress;
        private bool isDisplayRemain;
        private ObservableCollection<ProductViewModel> products = new ObservableCollection<ProductViewModel>();
        private ObservableCollection<ProductFeatureViewModel> productFeatures = new ObservableCollection<ProductFeatureViewModel>();
        /// <summary>
        /// Editable feature rows: the constructor fills six, Reset empties the list, and the
        /// pricing and total methods read it.
        /// </summary>
        private ObservableCollection<SaleOrderDetailItemViewModel> saleDetailItems = new ObservableCollection<SaleOrderDetailItemViewModel>();
        /// <summary>
        /// Reset refills this list with six newly created rows while SaleDetailItems is left empty.
        /// </summary>
        private ObservableCollection<SaleOrderDetailItemViewModel> saleDetailItemHolds = new ObservableCollection<SaleOrderDetailItemViewModel>();
        /// <summary>
        /// Holds the total row at index 0, which RefreshSummary and RefreshAfterRemainVolumeSummary
        /// overwrite in place.
        /// </summary>
        private ObservableCollection<SaleOrderDetailItemViewModel> saleDetailItemSummarys = new ObservableCollection<SaleOrderDetailItemViewModel>();
        private ObservableCollection<DataValueViewModel> clearingModes = new ObservableCollection<DataValueViewModel>();
        private ObservableCollection<AccountViewModel> accounts = new ObservableCollection<AccountViewModel>();
        private ObservableCollection<ShipperViewModel> shippers = new ObservableCollection<ShipperViewModel>();
        /// <summary>
        /// WriteRankSinglePrice changes prices only while CanRankExecuted is true and RankExecuted
        /// is false.
        /// </summary>
        public bool CanRankExecuted { get; set; } = true;
        public bool RankExecuted { get; set; }
        public string ConfigPrepareSinglePrice { get; set; } = "fix";
        public ObservableCollection<DataValueViewModel> ClearingModes
        {
            get { return clearingModes; }
            set
            {
                clearingModes = value;
                this.NotifyPropertyChanged("ClearingModes");
            }
        }
        public ObservableCollection<ProductViewModel> Products
        {
            get { return products; }
            set
            {
                products = value;
                this.NotifyPropertyChanged("Products");
            }
        }
        public ObservableCollection<ProductFeatureViewModel> ProductFeatures
        {
            get { return productFeatures; }
            set
            {
                productFeatures = value;
                this.NotifyPropertyChanged("ProductFeatures");
            }
        }
        public ObservableCollection<SaleOrderDetailItemViewModel> SaleDetailItems
        {
            get { return saleDetailItems; }
            set
            {
                saleDetailItems = value;
                this.NotifyPropertyChanged("SaleDetailItems");
            }
        }
        public ObservableCollection<SaleOrderDetailItemViewModel> SaleDetailItemHolds
        {
            get { return saleDetailItemHolds; }
            set
            {
                saleDetailItemHolds = value;
                this.NotifyPropertyChanged("SaleDetailItemHolds");
            }
        }
        /// <summary>
        /// A replacement collection needs at least one row, because both summary methods read index
        /// 0 without checking.
        /// </summary>
        public ObservableCollection<SaleOrderDetailItemViewModel> SaleDetailItemSummarys
        {
            get { return saleDetailItemSummarys; }
            set
            {
                saleDetailItemSummarys = value;
                this.NotifyPropertyChanged("SaleDetailItemSummarys");
            }
        }
        public ObservableCollection<AccountViewModel> Accounts
        {
            get { return accounts; }
            set
            {
                accounts = value;
                this.NotifyPropertyChanged("Accounts");
            }
        }
        public ObservableCollection<ShipperViewModel> Shippers
        {
            get { return shippers; }
            set
            {
                shippers = value;
                this.NotifyPropertyChanged("Shippers");
            }
        }
        public int ActionMode
        {
            get { return this.actionMode; }
            set
            {
                this.actionMode = value;
                this.NotifyPropertyChanged("ActionMode");
            }
        }
        public string OrderId
        {
            get { return this.orderId; }
            set
            {
                this.orderId = value;
                this.NotifyPropertyChanged("OrderId");
            }
        }
        public string OrderSn
        {
            get { return this.orderSn; }
            set
            {
                this.orderSn = value;
                this.NotifyPropertyChanged("OrderSn");
            }
        }
        public string BuyerId
        {
            get { return this.farmerId; }
            set
            {
                this.farmerId = value;
                this.NotifyPropertyChanged("BuyerId");
            }
        }
        public string BuyerName
        {
            get { return this.farmerName; }
            set
            {
                this.farmerName = value;
                this.NotifyPropertyChanged("BuyerName");
            }
        }
        public string BuyerPhone
        {
            get { return this.farmerPhone; }
            set
            {
                this.farmerPhone = value;
                this.NotifyPropertyChanged("BuyerPhone");
            }
        }
        public string ProductId
        {
            get { return this.productId; }
            set
            {
                this.productId = value;
                this.NotifyPropertyChanged("ProductId");
            }
        }
        public string ShipperId
        {
            get { return this.shipperId; }
            set
            {
                this.shipperId = value;
                this.NotifyPropertyChanged("ShipperId");
            }
        }
        public string AccountId
        {
            get { return this.accountId; }
            set
            {
                this.accountId = value;
                this.NotifyPropertyChanged("AccountId");
            }
        }
        public DateTime? OrderTime
        {
            get { return this.orderTime; }
            set
            {
                this.orderTime = value;
                this.NotifyPropertyChanged("OrderTime");
            }
        }
        /// <summary>
        /// The field is stored, rows are repriced, and only then is the change announced, so row
        /// prices are already recomputed when listeners hear of it. A non-integer value throws from
        /// Convert.ToInt32 after the field has already been stored.
        /// </summary>
        public string ClearingMode
        {
            get { return this._clearingMode; }
            set
            {
                _clearingMode = value;
                RefreshItemSummary(value);
                this.NotifyPropertyChanged("ClearingMode");
            }
        }
        public string WorkerName
        {
            get { return workerName; }
            set
            {
                workerName = value;
                this.NotifyPropertyChanged("WorkerName");
            }
        }
        public string WorkerId
        {
            get { return workerId; }
            set
            {
                workerId = value;
                this.NotifyPropertyChanged("WorkerId");
            }
        }
        public string Remark
        {
            get { return this.remark; }
            set
            {
                this.remark = value;
                this.NotifyPropertyChanged("Remark");
            }
        }
        public string CompanyName
        {
            get { return companyName; }
            set
            {
                companyName = value;
                this.NotifyPropertyChanged("CompanyName");
            }
        }
        public string ContactPhone
        {
            get { return contactPhone; }
            set
            {
                contactPhone = value;
                this.NotifyPropertyChanged("ContactPhone");
            }
        }
        public string ContactName
        {
            get { return contactName; }
            set
            {
                contactName = value;
                this.NotifyPropertyChanged("ContactName");
            }
        }
        public string FullAddress
        {
            get { return this.fullAddress; }
            set
            {
                this.fullAddress = value;
                this.NotifyPropertyChanged("FullAddress");
            }
        }
        public bool IsDisplayRemain
        {
            get
            {
                return isDisplayRemain;
            }
            set
            {
                isDisplayRemain = value;
                this.NotifyPropertyChanged("IsDisplayRemain");
            }
        }

        /// <summary>
        /// Builds the fixed grid of six blank data rows and one total row, so the summary methods
        /// can read index 0 from the start.
        /// </summary>
        public SaleOrderDetailViewModel()
        {
            for (var i = 0; i < 6; i++)
            {
                // DataType 2 marks a data row, and each data row gets a back-reference to this
                // order; the total row gets none.
                SaleOrderDetailItemViewModel itemViewModel = new SaleOrderDetailItemViewModel
                {
                    SaleOrderDetail = this,
                    FeatureName = "",
                    FeatureId = "",
                    DataType = 2
                };
                SaleDetailItems.Add(itemViewModel);
            }
            // DataType 3 and the 合计 label mark the total row that RefreshSummary fills.
            SaleOrderDetailItemViewModel itemViewModelSummary = new SaleOrderDetailItemViewModel
            {
                FeatureId = "",
                FeatureName = "合计",
                DataType = 3
            };
            SaleDetailItemSummarys.Add(itemViewModelSummary);
        }

        /// <summary>
        /// Clears the buyer fields to empty strings and the account, shipper, remark and order id
        /// to null. Product, order number, order time, clearing mode, worker and contact fields
        /// keep their values.
        /// </summary>
        public void Reset()
        {
            this.BuyerName = string.Empty;
            this.BuyerPhone = string.Empty;
            this.BuyerId = string.Empty;
            this.AccountId = null;
            this.ShipperId = null;
            this.Remark = null;
            this.OrderId = null;
            this.SaleDetailItems.Clear();
            this.SaleDetailItemHolds.Clear();

            // Count is 0 after the clear, so the loop runs six times. It adds new rows to
            // SaleDetailItemHolds without the back-reference or DataType that the constructor
            // sets.
            for (var i = this.SaleDetailItems.Count; i < 6; i++)
            {
                var itemViewModel = new SaleOrderDetailItemViewModel();
                this.SaleDetailItemHolds.Add(itemViewModel);

            }
        }

        /// <summary>
        /// Blanks every value column of the total row only; data rows in SaleDetailItems keep their
        /// features and numbers.
        /// </summary>
        public void ResetProductFeatures()
        {
            foreach (var itemViewModel in this.SaleDetailItemSummarys)
            {
                itemViewModel.Amount = null;
                itemViewModel.Price = null;
                itemViewModel.SingleVolume = null;
                itemViewModel.UnitPrice = null;
                itemViewModel.RemnantVolume = null;
                itemViewModel.Volume = null;
                itemViewModel.Price = null;
                itemViewModel.RemainVolume = null;
                itemViewModel.AfterRemainVolume = null;
            }
        }

        /// <summary>
        /// Recomputes Price for each row that has a feature, a non-blank unit price and a volume,
        /// using CalcUtils.MultiplyValue with the parsed unit price, the volume and the mode parsed
        /// as an integer. Rows missing any of these keep their old Price. The total row changes
        /// only when RefreshSummary runs afterwards.
        /// </summary>
        public void RefreshItemSummary(string mode)
        {
            foreach (var cdi in SaleDetailItems)
            {
                if (!string.IsNullOrWhiteSpace(cdi.FeatureId) && cdi.UnitPrice.IsNoneBlank())
                {
                    if (cdi.Volume != null)
                    {
                        decimal price = cdi.UnitPrice.ToDecimal();
                        // Convert.ToInt32 turns a null mode into 0 and throws FormatException for
                        // text that is not an integer, stopping the loop with earlier rows already
                        // repriced.
                        cdi.Price = CalcUtils.MultiplyValue(price, cdi.Volume.GetValueOrDefault(), Convert.ToInt32(mode));
                    }
                }
            }
        }

        /// <summary>
        /// Totals the data rows into the total row. Amounts and remnant volumes are parsed from
        /// text, volumes and prices are summed as numbers, and the unit price is derived from the
        /// two totals.
        /// </summary>
        public void RefreshSummary()
        {
            long? itemAmount = null;
            double? itemVolume = null;
            decimal? itemPrice = null;
            double? itemRemantVolume = null;

            // Each Any check keeps a total null when no row has a value, because Enumerable.Sum
            // returns 0 rather than null for an empty or all-null set.
            if (this.SaleDetailItems.Any(cdi => cdi.Amount.IsNoneBlank()))
            {
                // Only non-blank amounts are parsed with ToLong and added; blank cells are skipped
                // rather than counted as zero.
                itemAmount = this.SaleDetailItems.Where(cdi => cdi.Amount.IsNoneBlank()).Sum(cdi => cdi.Amount.ToLong());
            }
            if (this.SaleDetailItems.Any(cdi => cdi.Volume != null))
            {
                itemVolume = this.SaleDetailItems.Where(cdi => cdi.Volume != null).Sum(cdi => cdi.Volume);
            }
            if (this.SaleDetailItems.Any(cdi => cdi.Price != null))
            {
                itemPrice = this.SaleDetailItems.Where(cdi => cdi.Price != null).Sum(cdi => cdi.Price);
            }
            if (this.SaleDetailItems.Any(cdi => cdi.RemnantVolume.IsNoneBlank()))
            {
                itemRemantVolume = this.SaleDetailItems.Where(cdi => cdi.RemnantVolume.IsNoneBlank()).Sum(cdi => cdi.RemnantVolume.ToDouble());
            }
            // The remain and after-remain volumes are summed over all rows with no presence check,
            // unlike the columns above.
            var itemRemainVolume = this.SaleDetailItems.Sum(cdi => cdi.RemainVolume);
            var itemAfterRemainVolume = this.SaleDetailItems.Sum(cdi => cdi.AfterRemainVolume);

            // Relies on the constructor's total row still being at index 0; an empty collection
            // throws ArgumentOutOfRangeException.
            SaleOrderDetailItemViewModel itemViewModelSummary = this.SaleDetailItemSummarys[0];
            // Amount and RemnantVolume are written back as text through ToStr, matching the text
            // columns they were parsed from.
            itemViewModelSummary.Amount = itemAmount.ToStr();
            itemViewModelSummary.Price = itemPrice;
            itemViewModelSummary.RemnantVolume = itemRemantVolume.ToStr();
            itemViewModelSummary.Volume = itemVolume;
            itemViewModelSummary.RemainVolume = itemRemainVolume;
            itemViewModelSummary.AfterRemainVolume = itemAfterRemainVolume;
            // The average unit price needs both totals; if either column is empty, the total row's
            // UnitPrice is cleared.
            if (itemVolume != null && itemPrice != null)
            {
                // 单价 = 总金额 / 总数量
                if (itemVolume.Value == 0.0)
                {
                    // A total volume of exactly zero, for example rows of 5 and -5, would
                    // otherwise divide by zero, so the unit price is set to "0".
                    itemViewModelSummary.UnitPrice = "0";
                }
                else
                {
                    // Example: volumes 2.5 and 1.5 with prices 30 and 10 give 40 over 4.0, about
                    // 10 before whatever rounding DivideRoundValue applies.
                    itemViewModelSummary.UnitPrice = CalcUtils.DivideRoundValue(itemPrice.GetValueOrDefault(), itemVolume.GetValueOrDefault()).ToStr();
                }
            }
            else
            {
                itemViewModelSummary.UnitPrice = null;
            }
        }

        /// <summary>
        /// Fills the unit prices of later rows from the row above, minus each row's
        /// RankDifferPrice. It acts only when ranking is enabled, not yet marked done, and the
        /// edited row is row 0.
        /// </summary>
        public void WriteRankSinglePrice(SaleOrderDetailItemViewModel itemViewModel)
        {
            if (CanRankExecuted && !RankExecuted)
            {
                // The edited row's RowId decides this, not its position in the list; the loop then
                // starts at RowId + 1, which is 1.
                if (itemViewModel.RowId == 0)
                {
                    // Rows are walked in order, so each new price is taken from the row above
                    // after that row was itself updated. With row 0 at 10 and differences of 0.5
                    // on rows 1 and 2, their prices become 9.5 and 9.
                    for (var r = itemViewModel.RowId + 1; r < SaleDetailItems.Count; r++)
                    {
                        var currentItem = SaleDetailItems[r - 1];
                        var selectItem = SaleDetailItems[r];
                        // Rows without a feature, or with a zero difference, are left unchanged
                        // but still serve as the base for the row below.
                        if (!string.IsNullOrWhiteSpace(selectItem.FeatureId))
                        {
                            if (selectItem.RankDifferPrice != 0)
                            {
                                decimal newValue = currentItem.UnitPrice.ToDecimal();
                                selectItem.UnitPrice = (newValue - selectItem.RankDifferPrice).ToStr();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates only the remain and after-remain totals, leaving the other total columns as
        /// RefreshSummary last computed them.
        /// </summary>
        public void RefreshAfterRemainVolumeSummary()
        {
            var itemRemainVolume = this.SaleDetailItems.Sum(cdi => cdi.RemainVolume);
            var itemAfterRemainVolume = this.SaleDetailItems.Sum(cdi => cdi.AfterRemainVolume);

            SaleOrderDetailItemViewModel itemViewModelSummary = this.SaleDetailItemSummarys[0];
            itemViewModelSummary.RemainVolume = itemRemainVolume;
            itemViewModelSummary.AfterRemainVolume = itemAfterRemainVolume;

        }
    }
}
