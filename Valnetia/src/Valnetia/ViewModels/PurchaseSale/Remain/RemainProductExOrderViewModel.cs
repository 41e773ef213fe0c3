/*
 * Holds the exchange-order list for one shipper, product and feature. It stores the identifying
 * ids and names, a collection of ProductExchangeOrderViewModel rows, paging settings, and the
 * collect, sale and remain volume totals plus an order count. It only stores values and raises a
 * change notification on each assignment. Nothing here loads the orders or computes the totals
 * from them.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.PurchaseSale.Remain
{
	public class RemainProductExOrderViewModel : PropertyChangedBase
	{
		/// <summary>
		/// Replacing the collection notifies ProductExchangeOrders, while adding or removing rows
		/// is reported by the ObservableCollection itself.
		/// </summary>
		private ObservableCollection<ProductExchangeOrderViewModel> productExchangeOrders = new ObservableCollection<ProductExchangeOrderViewModel>();
		public ObservableCollection<ProductExchangeOrderViewModel> ProductExchangeOrders
		{
			get { return productExchangeOrders; }
			set { 
				productExchangeOrders = value;
				NotifyPropertyChanged("ProductExchangeOrders");
			}
		}

		private string shipperId;
		public string ShipperId
		{
			get { return shipperId; }
			set { 
				shipperId = value;
				NotifyPropertyChanged("ShipperId");
			}
		}

		private string shipperName;
		public string ShipperName
		{
			get { return shipperName; }
			set { 
				shipperName = value;
				NotifyPropertyChanged("ShipperName");
			}
		}

		private string productId;
		public string ProductId
		{
			get { return productId; }
			set { 
				productId = value;
				NotifyPropertyChanged("ProductId");
			}
		}

		private string productName;
		public string ProductName
		{
			get { return productName; }
			set { 
				productName = value;
				NotifyPropertyChanged("ProductName");
			}
		}

		private string featureName;
		public string FeatureName
		{
			get { return featureName; }
			set { 
				featureName = value;
				NotifyPropertyChanged("FeatureName");
			}
		}

		private string featureId;
		public string FeatureId
		{
			get { return featureId; }
			set { 
				featureId = value;
				NotifyPropertyChanged("FeatureId");
			}
		}

		/// <summary>
		/// Same paging defaults as RemainOrderViewModel: page 1 and 30 rows per page, with no range
		/// check on either value.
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

		/// <summary>
		/// The three volume totals start at 0.0 and are independent of each other; nothing here
		/// checks that remain equals collect minus sale.
		/// </summary>
		private double totalCollectVolume = 0.0;
		public double TotalCollectVolume
		{
			get { return totalCollectVolume; }
			set { 
				totalCollectVolume = value;
				NotifyPropertyChanged("TotalCollectVolume");
			}
		}

		private double totalSaleVolume = 0.0;
		public double TotalSaleVolume
		{
			get { return totalSaleVolume; }
			set { 
				totalSaleVolume = value;
				NotifyPropertyChanged("TotalSaleVolume");
			}
		}

		private double totalRemainVolume = 0.0;
		public double TotalRemainVolume
		{
			get { return totalRemainVolume; }
			set { 
				totalRemainVolume = value;
				NotifyPropertyChanged("TotalRemainVolume");
			}
		}

		/// <summary>
		/// The order count is a decimal starting at 0.0M. An integer count assigned to it converts
		/// implicitly without loss.
		/// </summary>
		private decimal totalOrderCount = 0.0M;
		public decimal TotalOrderCount
		{
			get { return totalOrderCount; }
			set { 
				totalOrderCount = value;
				NotifyPropertyChanged("TotalOrderCount");
			}
		}
	}
}
