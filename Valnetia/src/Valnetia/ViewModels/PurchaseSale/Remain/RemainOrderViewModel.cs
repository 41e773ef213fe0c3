/*
 * Holds the state of the remain order list. It covers lookup lists for products, shippers and
 * order types, a date-range filter, paging settings, and a set of counts and totals for collected,
 * sold and remaining stock. The class has no logic of its own and only stores what other code
 * assigns. Every setter raises a change notification on each assignment, even when the value is
 * unchanged. The totals are non-nullable and start at 0, so they read as zero before anything is
 * loaded.
 */
using System;
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.PurchaseSale.Remain
{
	public class RemainOrderViewModel : PropertyChangedBase
	{
		private ObservableCollection<ExchangeOrderInfoViewModel> exchangeOrders = new ObservableCollection<ExchangeOrderInfoViewModel>();
		public ObservableCollection<ExchangeOrderInfoViewModel> ExchangeOrders
		{
			get { return exchangeOrders; }
			set { 
				exchangeOrders = value;
				NotifyPropertyChanged("ExchangeOrders");
			}
		}

		private ObservableCollection<ProductViewModel> products = new ObservableCollection<ProductViewModel>();
		public ObservableCollection<ProductViewModel> Products
		{
			get { return products; }
			set { 
				products = value;
				NotifyPropertyChanged("Products");
			}
		}

		private ObservableCollection<ShipperViewModel> shippers = new ObservableCollection<ShipperViewModel>();
		public ObservableCollection<ShipperViewModel> Shippers
		{
			get { return shippers; }
			set { 
				shippers = value;
				NotifyPropertyChanged("Shippers");
			}
		}

		private ObservableCollection<DataValueViewModel> orderTypes = new ObservableCollection<DataValueViewModel>();
		public ObservableCollection<DataValueViewModel> OrderTypes
		{
			get { return orderTypes; }
			set { 
				orderTypes = value;
				NotifyPropertyChanged("OrderTypes");
			}
		}
		
		/// <summary>
		/// Both ends of the range are nullable, and nothing here enforces that the start comes
		/// before the end.
		/// </summary>
		private DateTime? startDateTime;
		public DateTime? StartDateTime
		{
			get { return startDateTime; }
			set { 
				startDateTime = value;
				NotifyPropertyChanged("StartDateTime");
			}
		}

		private DateTime? endDateTime;
		public DateTime? EndDateTime
		{
			get { return endDateTime; }
			set { 
				endDateTime = value;
				NotifyPropertyChanged("EndDateTime");
			}
		}

		/// <summary>
		/// Paging starts at page 1 with 30 rows per page. Neither setter clamps its value, so zero
		/// or negative numbers are stored as given.
		/// </summary>
		private int pageIndex = 1;
		public int PageIndex
		{
			get { return pageIndex; }
			set { 
				pageIndex = value;
				NotifyPropertyChanged("PageIndex");
			}
		}

		private int pageSize = 30;
		public int PageSize
		{
			get { return pageSize; }
			set { 
				pageSize = value;
				NotifyPropertyChanged("PageSize");
			}
		}

		private long totalCollectOrderNumber = 0;
		public long TotalCollectOrderNumber
		{
			get { return totalCollectOrderNumber; }
			set { 
				totalCollectOrderNumber = value;
				NotifyPropertyChanged("TotalCollectOrderNumber");
			}
		}

		/// <summary>
		/// This field has no initializer, unlike most totals, but as a double it still starts at 0;
		/// totalCollectPrice likewise starts at decimal 0.
		/// </summary>
		private double totalCollectVolume;
		public double TotalCollectVolume
		{
			get { return totalCollectVolume; }
			set { 
				totalCollectVolume = value;
				NotifyPropertyChanged("TotalCollectVolume");
			}
		}

		private long totalShipperNumber = 0;
		public long TotalShipperNumber
		{
			get { return totalShipperNumber; }
			set { 
				totalShipperNumber = value;
				NotifyPropertyChanged("TotalShipperNumber");
			}
		}

		private decimal totalCollectPrice;
		public decimal TotalCollectPrice
		{
			get { return totalCollectPrice; }
			set { 
				totalCollectPrice = value;
				NotifyPropertyChanged("TotalCollectPrice");
			}
		}

		private long totalProductNumber = 0;
		public long TotalProductNumber
		{
			get { return totalProductNumber; }
			set { 
				totalProductNumber = value;
				NotifyPropertyChanged("TotalProductNumber");
			}
		}

		private long totalSaleOrderNumber = 0;
		public long TotalSaleOrderNumber
		{
			get { return totalSaleOrderNumber; }
			set {
				totalSaleOrderNumber = value;
				NotifyPropertyChanged("TotalSaleOrderNumber");
			}
		}

		private double totalSaleVolume = 0;
		public double TotalSaleVolume
		{
			get { return totalSaleVolume; }
			set { 
				totalSaleVolume = value;
				NotifyPropertyChanged("TotalSaleVolume");
			}
		}

		private decimal totalSalePrice = 0;
		public decimal TotalSalePrice
		{
			get { return totalSalePrice; }
			set { 
				totalSalePrice = value;
				NotifyPropertyChanged("TotalSalePrice");
			}
		}

		/// <summary>
		/// This count is typed decimal while the other counts are long. Assigning it from a long
		/// compiles through the implicit long-to-decimal conversion.
		/// </summary>
		private decimal totalProductFeatureNumber = 0;
		public decimal TotalProductFeatureNumber
		{
			get { return totalProductFeatureNumber; }
			set { 
				totalProductFeatureNumber = value;
				NotifyPropertyChanged("TotalProductFeatureNumber");
			}
		}

		private long totalOrderNumber = 0;
		public long TotalOrderNumber
		{
			get { return totalOrderNumber; }
			set { 
				totalOrderNumber = value;
				NotifyPropertyChanged("TotalOrderNumber");
			}
		}

		private double totalRemainVolume = 0;
		public double TotalRemainVolume
		{
			get { return totalRemainVolume; }
			set { 
				totalRemainVolume = value;
				NotifyPropertyChanged("TotalRemainVolume");
			}
		}

		/// <summary>
		/// Remain figures here are only a volume and this tunnage. There is no remain price or
		/// remain tonnage total in this class.
		/// </summary>
		private double totalRemainTunnage = 0;
		public double TotalRemainTunnage
		{
			get { return totalRemainTunnage; }
			set { 
				totalRemainTunnage = value;
				NotifyPropertyChanged("TotalRemainTunnage");
			}
		}
	}
}
