/*
 * Holds a sale order for viewing: ids alongside display names for product, shipper, account and
 * clearing mode, the order time as text, buyer and contact details, seven feature rows and a
 * single total row. Unlike SaleOrderDetailViewModel, its rows hold typed nullable numbers, so
 * RefreshSummary sums them without parsing, and changing ClearingMode triggers no recalculation.
 * Reset clears the header and then blanks every row and the total through ResetProductFeatures.
 * The total row must stay at index 0 of SaleInfoItemSummarys, where RefreshSummary writes its
 * results.
 */
using System.Collections.ObjectModel;
using System.Linq;
using SeldaTro.Utils;

namespace Valnetia.ViewModels.PurchaseSale.Sale
{
    public class SaleOrderInfoViewModel : PropertyChangedBase
    {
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
        private string productName;
        private string shipperId;
        private string shipperName;
        private string accountId;
        private string accountName;
        /// <summary>
        /// Kept as text here, whereas SaleOrderDetailViewModel holds the order time as a nullable
        /// DateTime.
        /// </summary>
        private string orderTime;
        private string _clearingMode;
        private string clearingModeName;
        private string workerName;
        private string workerId;
        private string remark;
        private string companyName;
        private string contactPhone;
        private string contactName;
        private string fullAddress;

        /// <summary>
        /// collectInfoItems backs SaleInfoItems and holds the seven data rows created by the
        /// constructor.
        /// </summary>
        private ObservableCollection<SaleOrderInfoItemViewModel> collectInfoItems =
            new ObservableCollection<SaleOrderInfoItemViewModel>();

        /// <summary>
        /// Backs SaleInfoItemSummarys. RefreshSummary writes into index 0 of this list, so a
        /// replacement list needs at least one row.
        /// </summary>
        private ObservableCollection<SaleOrderInfoItemViewModel> collectInfoItemSummarys =
            new ObservableCollection<SaleOrderInfoItemViewModel>();

        public ObservableCollection<SaleOrderInfoItemViewModel> SaleInfoItems
        {
            get { return collectInfoItems; }
            set
            {
                collectInfoItems = value;
                this.NotifyPropertyChanged("SaleInfoItems");
            }
        }

        public ObservableCollection<SaleOrderInfoItemViewModel> SaleInfoItemSummarys
        {
            get { return collectInfoItemSummarys; }
            set
            {
                collectInfoItemSummarys = value;
                this.NotifyPropertyChanged("SaleInfoItemSummarys");
            }
        }

        public string OrderId
        {
            get { return orderId; }
            set
            {
                orderId = value;
                NotifyPropertyChanged("OrderId");
            }
        }

        public string OrderSn
        {
            get { return orderSn; }
            set
            {
                orderSn = value;
                NotifyPropertyChanged("OrderSn");
            }
        }

        public string BuyerId
        {
            get { return farmerId; }
            set
            {
                farmerId = value;
                NotifyPropertyChanged("BuyerId");
            }
        }

        public string BuyerName
        {
            get { return farmerName; }
            set
            {
                farmerName = value;
                NotifyPropertyChanged("BuyerName");
            }
        }

        public string BuyerPhone
        {
            get { return farmerPhone; }
            set
            {
                farmerPhone = value;
                NotifyPropertyChanged("BuyerPhone");
            }
        }

        public string ProductId
        {
            get { return productId; }
            set
            {
                productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }

        public string ProductName
        {
            get { return productName; }
            set
            {
                productName = value;
                NotifyPropertyChanged("ProductName");
            }
        }

        public string ShipperId
        {
            get { return shipperId; }
            set
            {
                shipperId = value;
                NotifyPropertyChanged("ShipperId");
            }
        }

        public string ShipperName
        {
            get { return shipperName; }
            set
            {
                shipperName = value;
                NotifyPropertyChanged("ShipperName");
            }
        }

        public string AccountId
        {
            get { return accountId; }
            set
            {
                accountId = value;
                NotifyPropertyChanged("AccountId");
            }
        }

        public string AccountName
        {
            get { return accountName; }
            set
            {
                accountName = value;
                NotifyPropertyChanged("AccountName");
            }
        }

        public string OrderTime
        {
            get { return orderTime; }
            set
            {
                orderTime = value;
                NotifyPropertyChanged("OrderTime");
            }
        }

        /// <summary>
        /// Only stores and announces the value; no row or total is recomputed, unlike
        /// SaleOrderDetailViewModel.ClearingMode.
        /// </summary>
        public string ClearingMode
        {
            get { return _clearingMode; }
            set
            {
                _clearingMode = value;
                NotifyPropertyChanged("ClearingMode");
            }
        }

        public string ClearingModeName
        {
            get { return clearingModeName; }
            set
            {
                clearingModeName = value;
                NotifyPropertyChanged("ClearingModeName");
            }
        }

        public string WorkerName
        {
            get { return workerName; }
            set
            {
                workerName = value;
                NotifyPropertyChanged("WorkerName");
            }
        }

        public string WorkerId
        {
            get { return workerId; }
            set
            {
                workerId = value;
                NotifyPropertyChanged("WorkerId");
            }
        }

        public string Remark
        {
            get { return remark; }
            set
            {
                remark = value;
                NotifyPropertyChanged("Remark");
            }
        }

        public string CompanyName
        {
            get { return companyName; }
            set
            {
                companyName = value;
                NotifyPropertyChanged("CompanyName");
            }
        }

        public string ContactPhone
        {
            get { return contactPhone; }
            set
            {
                contactPhone = value;
                NotifyPropertyChanged("ContactPhone");
            }
        }

        public string ContactName
        {
            get { return contactName; }
            set
            {
                contactName = value;
                NotifyPropertyChanged("ContactName");
            }
        }
        public string FullAddress
        {
            get { return fullAddress; }
            set
            {
                fullAddress = value;
                NotifyPropertyChanged("FullAddress");
            }
        }

        /// <summary>
        /// Builds seven blank data rows linked back to this order and one total row, so
        /// RefreshSummary can read index 0 right away.
        /// </summary>
        public SaleOrderInfoViewModel()
        {
            for (var i = 0; i < 7; i++)
            {
                SaleOrderInfoItemViewModel itemViewModel = new SaleOrderInfoItemViewModel
                {
                    SaleOrderInfo = this,
                    FeatureName = "",
                    FeatureId = "",
                    DataType = 2
                };
                SaleInfoItems.Add(itemViewModel);
            }
            // DataType 3 and the 合计 label mark the total row, which gets no SaleOrderInfo
            // back-reference.
            SaleOrderInfoItemViewModel itemViewModelSummary = new SaleOrderInfoItemViewModel
            {
                FeatureId = "",
                FeatureName = "合计",
                DataType = 3
            };
            SaleInfoItemSummarys.Add(itemViewModelSummary);
        }

        /// <summary>
        /// Clears the buyer fields to empty strings and the account, shipper, remark and order id
        /// to null, then blanks every row. Display names, product, order number, order time,
        /// clearing mode, worker and contact fields keep their values.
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
            this.ResetProductFeatures();
        }

        /// <summary>
        /// Blanks the existing rows in place, so the grid keeps its seven rows and the
        /// back-references the constructor set.
        /// </summary>
        public void ResetProductFeatures()
        {
            foreach (var itemViewModel in this.SaleInfoItems)
            {
                // Data rows also lose their feature id and name. The total row keeps its 合计 label
                // because the second loop does not touch FeatureName.
                itemViewModel.FeatureName = "";
                itemViewModel.FeatureId = "";
                itemViewModel.Amount = null;
                itemViewModel.Price = null;
                itemViewModel.SingleVolume = null;
                itemViewModel.UnitPrice = null;
                itemViewModel.RemnantVolume = null;
                itemViewModel.Volume = null;
                itemViewModel.Price = null;
            }

            foreach (var itemViewModel in this.SaleInfoItemSummarys)
            {
                itemViewModel.Amount = null;
                itemViewModel.Price = null;
                itemViewModel.SingleVolume = null;
                itemViewModel.UnitPrice = null;
                itemViewModel.RemnantVolume = null;
                itemViewModel.Volume = null;
                itemViewModel.Price = null;
            }

        }

        /// <summary>
        /// Totals the data rows into the total row and derives the average unit price; because the
        /// columns are already typed, no sum needs parsing.
        /// </summary>
        public void RefreshSummary()
        {
            long? itemAmount = null;
            double? itemVolume = null;
            decimal? itemPrice = null;
            double? itemRemantVolume = null;

            // Without these Any checks an all-empty column would total 0 instead of null, because
            // Enumerable.Sum skips nulls and returns 0 when nothing is left.
            if (this.SaleInfoItems.Any(cdi => cdi.Amount != null))
            {
                itemAmount = this.SaleInfoItems.Where(cdi => cdi.Amount != null).Sum(cdi => cdi.Amount);
            }
            if (this.SaleInfoItems.Any(cdi => cdi.Volume != null))
            {
                itemVolume = this.SaleInfoItems.Where(cdi => cdi.Volume != null).Sum(cdi => cdi.Volume);
            }
            if (this.SaleInfoItems.Any(cdi => cdi.Price != null))
            {
                itemPrice = this.SaleInfoItems.Where(cdi => cdi.Price != null).Sum(cdi => cdi.Price);
            }
            if (this.SaleInfoItems.Any(cdi => cdi.RemnantVolume != null))
            {
                itemRemantVolume = this.SaleInfoItems.Where(cdi => cdi.RemnantVolume != null).Sum(cdi => cdi.RemnantVolume);
            }

            // Writes into the constructor's total row in place; an empty summary list would throw
            // ArgumentOutOfRangeException.
            SaleOrderInfoItemViewModel itemViewModelSummary = this.SaleInfoItemSummarys[0];
            itemViewModelSummary.Amount = itemAmount;
            itemViewModelSummary.Price = itemPrice;
            itemViewModelSummary.RemnantVolume = itemRemantVolume;
            itemViewModelSummary.Volume = itemVolume;
            // The unit price needs both a volume total and a price total; otherwise it is cleared.
            if (itemVolume != null && itemPrice != null)
            {
                // 单价 = 总金额 / 总数量
                if (itemVolume.Value == 0.0)
                {
                    // Guards a zero total volume, such as rows of 3 and -3, which would otherwise
                    // divide by zero.
                    itemViewModelSummary.UnitPrice = 0m;
                }
                else
                {
                    // Example: volumes 4 and 6 with prices 20 and 40 give 60 over 10, about 6
                    // before whatever rounding DivideRoundValue applies.
                    itemViewModelSummary.UnitPrice = CalcUtils.DivideRoundValue(itemPrice.GetValueOrDefault(), itemVolume.GetValueOrDefault());
                }
            }
            else
            {
                itemViewModelSummary.UnitPrice = null;
            }
        }
    }
}
