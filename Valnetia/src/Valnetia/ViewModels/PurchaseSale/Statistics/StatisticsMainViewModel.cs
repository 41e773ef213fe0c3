/*
 * Holds the state a purchase/sale statistics screen binds to: lists of product features, products,
 * shippers, single volumes and per-feature purchase and sale rows, plus date-range, product-id and
 * client contact fields. Every setter stores the value and raises a change notification under the
 * property's own name. Once CollectStatisticsInfos or SaleStatisticsInfos holds detail rows,
 * RefreshCollectSummary or RefreshSaleSummary appends one total row built from them.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Valnetia.ViewModels.PurchaseSale.Statistics {
    public class StatisticsMainViewModel : PropertyChangedBase {
        /// <summary>
        /// Each collection starts as an empty instance rather than null, so bindings and the Sum
        /// calls in the summary methods work before data is loaded. A setter can still store null.
        /// </summary>
        private ObservableCollection<ProductFeatureViewModel> productFeatures = new ObservableCollection<ProductFeatureViewModel>();
        public ObservableCollection<ProductFeatureViewModel> ProductFeatures {
            get { return productFeatures; }
            set {
                this.productFeatures = value;
                // The string must equal the property name exactly, or bound views keep showing the
                // old collection. There is no equality check, so assigning the same reference
                // still raises the notification.
                this.NotifyPropertyChanged("ProductFeatures");
            }
        }

        private ObservableCollection<ProductViewModel> _productList = new ObservableCollection<ProductViewModel>();
        public ObservableCollection<ProductViewModel> ProductList {
            get { return this._productList; }
            set {
                this._productList = value;
                this.NotifyPropertyChanged("ProductList");
            }
        }

        private ObservableCollection<ShipperViewModel> shippers = new ObservableCollection<ShipperViewModel>();
        public ObservableCollection<ShipperViewModel> Shippers {
            get { return shippers; }
            set {
                this.shippers = value;
                this.NotifyPropertyChanged("Shippers");
            }
        }

        private ObservableCollection<DataValueViewModel> singleVolumes = new ObservableCollection<DataValueViewModel>();
        public ObservableCollection<DataValueViewModel> SingleVolumes {
            get { return this.singleVolumes; }
            set {
                this.singleVolumes = value;
                this.NotifyPropertyChanged("SingleVolumes");
            }
        }


        /// <summary>
        /// RefreshCollectSummary reads this list and appends to it, so after it runs the last item
        /// is the total row rather than a feature.
        /// </summary>
        private ObservableCollection<Remain.StatisticsInfoViewModel> collectStatisticsInfos = new ObservableCollection<Remain.StatisticsInfoViewModel>();
        /// <summary>
        /// 收购统计信息列表
        /// </summary>
        public ObservableCollection<Remain.StatisticsInfoViewModel> CollectStatisticsInfos {
            get { return this.collectStatisticsInfos; }
            set {
                this.collectStatisticsInfos = value;
                this.NotifyPropertyChanged("CollectStatisticsInfos");
            }
        }

        /// <summary>
        /// Nothing in this class writes to this list or to SumSaleStatisticsInfos.
        /// RefreshCollectSummary puts its total into CollectStatisticsInfos, not here.
        /// </summary>
        private ObservableCollection<Remain.StatisticsInfoViewModel> sumCollectStatisticsInfos = new ObservableCollection<Remain.StatisticsInfoViewModel>();
        /// <summary>
        /// 收购统计总计信息列表
        /// </summary>
        public ObservableCollection<Remain.StatisticsInfoViewModel> SumCollectStatisticsInfos {
            get { return this.sumCollectStatisticsInfos; }
            set {
                this.sumCollectStatisticsInfos = value;
                this.NotifyPropertyChanged("SumCollectStatisticsInfos");
            }
        }

        private ObservableCollection<Remain.StatisticsInfoViewModel> saleStatisticsInfos = new ObservableCollection<Remain.StatisticsInfoViewModel>();
        /// <summary>
        /// 销售统计信息列表
        /// </summary>
        public ObservableCollection<Remain.StatisticsInfoViewModel> SaleStatisticsInfos {
            get { return this.saleStatisticsInfos; }
            set {
                this.saleStatisticsInfos = value;
                this.NotifyPropertyChanged("SaleStatisticsInfos");
            }
        }

        private ObservableCollection<Remain.StatisticsInfoViewModel> sumSaleStatisticsInfos = new ObservableCollection<Remain.StatisticsInfoViewModel>();
        /// <summary>
        /// 销售统计总计信息列表
        /// </summary>
        public ObservableCollection<Remain.StatisticsInfoViewModel> SumSaleStatisticsInfos {
            get { return this.sumSaleStatisticsInfos; }
            set {
                this.sumSaleStatisticsInfos = value;
                this.NotifyPropertyChanged("SumSaleStatisticsInfos");
            }
        }

        /// <summary>
        /// Nullable, so either end of the range can be left unset. This class applies no ordering
        /// check against EndDateTime.
        /// </summary>
        private DateTime? startDateTime;
        /// <summary>
        /// 起始日期
        /// </summary>
        public DateTime? StartDateTime {
            get { return this.startDateTime; }
            set {
                this.startDateTime = value;
                this.NotifyPropertyChanged("StartDateTime");
            }
        }

        private DateTime? endDateTime;
        /// <summary>
        /// 结束日期
        /// </summary> 
        public DateTime? EndDateTime {
            get { return this.endDateTime; }
            set {
                this.endDateTime = value;
                this.NotifyPropertyChanged("EndDateTime");
            }
        }

        private string searchProductId;
        /// <summary>
        /// 查询货物编号
        /// </summary>
        public string SearchProductId {
            get { return this.searchProductId; }
            set {
                this.searchProductId = value;
                this.NotifyPropertyChanged("SearchProductId");
            }
        }

        private string companyName;
        /// <summary>
        /// 客户端公司名称
        /// </summary>
        public string CompanyName {
            get { return this.companyName; }
            set {
                this.companyName = value;
                this.NotifyPropertyChanged("CompanyName");
            }
        }

        private string contactPhone;
        /// <summary>
        /// 客户端联系方式
        /// </summary>
        public string ContactPhone {
            get { return this.contactPhone; }
            set {
                this.contactPhone = value;
                this.NotifyPropertyChanged("ContactPhone");
            }
        }

        private string contactName;
        /// <summary>
        /// 客户端联系人
        /// </summary>
        public string ContactName {
            get { return this.contactName; }
            set {
                this.contactName = value;
                this.NotifyPropertyChanged("ContactName");
            }
        }

        /// <summary>
        /// Builds a total row over the current purchase rows and appends it to the same list. Sums
        /// cover every row present at call time, so a second call without clearing the list counts
        /// the first total row again, doubling each total.
        /// </summary>
        public void RefreshCollectSummary() {
            var summaryInfo = new Remain.StatisticsInfoViewModel();
            // FeatureId "0" and the fixed label set this row apart from the per-feature rows.
            summaryInfo.FeatureId = "0";
            summaryInfo.FeatureName = "总计";
            // Example: rows with Volume 10 and 30 and Price 100 and 300 give Volume 40 and Price
            // 400 here. On an empty list every sum is 0.
            summaryInfo.Volume = this.CollectStatisticsInfos.Sum((m) => m.Volume);
            summaryInfo.Price = this.CollectStatisticsInfos.Sum((m) => m.Price);
            // The average comes from the summed Price and Volume, not from the rows' AvgPrice
            // values. With the example above, Avg receives 400 and 40.
            summaryInfo.AvgPrice = SeldaTro.Utils.CalcUtils.Avg(summaryInfo.Price, summaryInfo.Volume, 4);
            summaryInfo.RemnantVolume = this.CollectStatisticsInfos.Sum((m) => m.RemnantVolume);
            summaryInfo.Tonnage = this.CollectStatisticsInfos.Sum((m) => m.Tonnage);
            summaryInfo.Amount = this.CollectStatisticsInfos.Sum((m) => m.Amount);
            // Adding to the existing collection raises that collection's own change event, so no
            // property notification is needed here.
            this.CollectStatisticsInfos.Add(summaryInfo);
        }

        /// <summary>
        /// Same steps as RefreshCollectSummary, applied to SaleStatisticsInfos. Here too, any
        /// earlier total row still in the list is summed again.
        /// </summary>
        public void RefreshSaleSummary() {
            var summaryInfo = new Remain.StatisticsInfoViewModel();
            summaryInfo.FeatureId = "0";
            summaryInfo.FeatureName = "总计";
            summaryInfo.Volume = this.SaleStatisticsInfos.Sum((m) => m.Volume);
            summaryInfo.Price = this.SaleStatisticsInfos.Sum((m) => m.Price);
            summaryInfo.AvgPrice = SeldaTro.Utils.CalcUtils.Avg(summaryInfo.Price, summaryInfo.Volume, 4);
            summaryInfo.RemnantVolume = this.SaleStatisticsInfos.Sum((m) => m.RemnantVolume);
            summaryInfo.Tonnage = this.SaleStatisticsInfos.Sum((m) => m.Tonnage);
            summaryInfo.Amount = this.SaleStatisticsInfos.Sum((m) => m.Amount);
            // The total becomes the last item, after every sale row present when the method ran.
            this.SaleStatisticsInfos.Add(summaryInfo);
        }
    }
}
