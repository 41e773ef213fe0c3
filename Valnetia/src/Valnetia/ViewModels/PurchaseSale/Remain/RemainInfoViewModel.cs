/*
 * Describes one shipper-and-product block of the remain view. It holds identity and contact
 * strings plus two collections of RemainFeatureInfoViewModel rows: one for per-feature figures and
 * one for their sum. The constructor pre-fills both collections, so a new instance never has them
 * empty. Code that fills them either writes into the existing rows or replaces the collections,
 * which raises the collection's own notification.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.PurchaseSale.Remain
{
	public class RemainInfoViewModel : PropertyChangedBase
	{
		private ObservableCollection<RemainFeatureInfoViewModel> shipperProductFeatures = new ObservableCollection<RemainFeatureInfoViewModel>();
		public ObservableCollection<RemainFeatureInfoViewModel> ShipperProductFeatures
		{
			get { return shipperProductFeatures; }
			set { 
				shipperProductFeatures = value;
				NotifyPropertyChanged("ShipperProductFeatures");
			}
		}

		private ObservableCollection<RemainFeatureInfoViewModel> sumShipperProductFeatures = new ObservableCollection<RemainFeatureInfoViewModel>();
		public ObservableCollection<RemainFeatureInfoViewModel> SumShipperProductFeatures
		{
			get { return sumShipperProductFeatures; }
			set { 
				sumShipperProductFeatures = value;
				NotifyPropertyChanged("SumShipperProductFeatures");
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

		private string shipperPhone;
		public string ShipperPhone
		{
			get { return shipperPhone; }
			set { 
				shipperPhone = value;
				NotifyPropertyChanged("ShipperPhone");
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

		private string companyName = null;
		public string CompanyName
		{
			get { return companyName; }
			set { 
				companyName = value;
				NotifyPropertyChanged("CompanyName");
			}
		}

		private string contactPhone = null;
		public string ContactPhone
		{
			get { return contactPhone; }
			set { 
				contactPhone = value;
				NotifyPropertyChanged("ContactPhone");
			}
		}

		private string contactName = null;
		public string ContactName
		{
			get { return contactName; }
			set { 
				contactName = value;
				NotifyPropertyChanged("ContactName");
			}
		}
		public RemainInfoViewModel()
		{
			// Eight blank placeholder rows with an empty name and id are created up front. The
			// count is fixed here, so more than eight features need extra rows added, and fewer
			// leave blank rows in place.
			for (int i = 0; i < 8; i++)
			{
				RemainFeatureInfoViewModel remainFeatureInfoViewModel = new RemainFeatureInfoViewModel
				{
					FeatureName = "",
					FeatureId = "",
				};
				ShipperProductFeatures.Add(remainFeatureInfoViewModel);
			}

			// The sum collection gets exactly one row, labelled 合计 with an empty id, which is the
			// row later code would fill with totals.
			RemainFeatureInfoViewModel remainFeatureInfoViewModelForOrder = new RemainFeatureInfoViewModel
			{
				FeatureId = "",
				FeatureName = "合计"
			};

			SumShipperProductFeatures.Add(remainFeatureInfoViewModelForOrder);
		}
	}
}
