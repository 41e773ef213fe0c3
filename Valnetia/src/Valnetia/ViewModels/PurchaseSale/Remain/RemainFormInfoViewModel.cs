/*
 * Holds one row of the remain form. A row covers one feature and gives collected, sold and
 * remaining stock, each as an amount, a volume, a tonnage, a total price and an average price.
 * Every figure is nullable, so an empty cell stays null rather than zero. Each setter stores its
 * value and raises a change notification, with the property name passed as a string literal that
 * must be kept in step if a property is renamed. Setting CollectVolume or SaleVolume also
 * recomputes the matching tonnage through CalcUtils.Tonnage. A tonnage set directly is therefore
 * overwritten the next time its volume is assigned.
 */
using SeldaTro.Utils;

namespace Valnetia.ViewModels.PurchaseSale.Remain
{
	public class RemainFormInfoViewModel : PropertyChangedBase
	{
		private string featureName = null;
		public string FeatureName
		{
			get { return featureName; }
			set
			{
				featureName = value;
				NotifyPropertyChanged("FeatureName");
			}
		}

		private string featureId = null;
		public string FeatureId
		{
			get { return featureId; }
			set
			{
				featureId = value;
				NotifyPropertyChanged("FeatureId");
			}
		}

		private long? collectAmount = null;
		public long? CollectAmount
		{
			get { return collectAmount; }
			set
			{
				collectAmount = value;
				NotifyPropertyChanged("CollectAmount");
			}
		}

		private double? collectVolume = null;
		public double? CollectVolume
		{
			get { return collectVolume; }
			set
			{
				collectVolume = value;
				// A null volume clears the tonnage instead of leaving a stale value. The tonnage
				// is assigned before this property's own notification, so listeners see
				// CollectTonnage change first.
				if (value != null && value.HasValue == true)
				{
					CollectTonnage = CalcUtils.Tonnage(value.Value);
				}
				else
				{
					CollectTonnage = null;
				}
				NotifyPropertyChanged("CollectVolume");
			}
		}

		private double? collectTonnage = null;
		public double? CollectTonnage
		{
			get { return collectTonnage; }
			set
			{
				collectTonnage = value;
				NotifyPropertyChanged("CollectTonnage");
			}
		}

		private decimal? collectPrice = null;
		public decimal? CollectPrice
		{
			get { return collectPrice; }
			set
			{
				collectPrice = value;
				NotifyPropertyChanged("CollectPrice");
			}
		}

		private decimal? collectAvgPrice = null;
		public decimal? CollectAvgPrice
		{
			get { return collectAvgPrice; }
			set
			{
				collectAvgPrice = value;
				NotifyPropertyChanged("CollectAvgPrice");
			}
		}

		/// <summary>
		/// CollectTunnage is a separate field from CollectTonnage. Nothing in this class derives it
		/// from the volume, so it holds only what callers assign, and RefreshSummary totals it as
		/// its own column.
		/// </summary>
		private double? collectTunnage = null;
		public double? CollectTunnage
		{
			get { return collectTunnage; }
			set
			{
				collectTunnage = value;
				NotifyPropertyChanged("CollectTunnage");
			}
		}

		private long? saleAmount = null;
		public long? SaleAmount
		{
			get { return saleAmount; }
			set
			{
				saleAmount = value;
				NotifyPropertyChanged("SaleAmount");
			}
		}

		private double? saleVolume = null;
		public double? SaleVolume
		{
			get { return saleVolume; }
			set
			{
				saleVolume = value;
				// Same rule as CollectVolume: a non-null sale volume recomputes SaleTonnage
				// through CalcUtils.Tonnage, and a null sale volume clears it, before SaleVolume
				// is announced.
				if (value != null && value.HasValue == true)
				{
					SaleTonnage = CalcUtils.Tonnage(value.Value);
				}
				else
				{
					SaleTonnage = null;
				}
				NotifyPropertyChanged("SaleVolume");
			}
		}

		private double? saleTonnage = null;
		public double? SaleTonnage
		{
			get { return saleTonnage; }
			set
			{
				saleTonnage = value;
				NotifyPropertyChanged("SaleTonnage");
			}
		}

		private decimal? saleAvgPrice = null;
		public decimal? SaleAvgPrice
		{
			get { return saleAvgPrice; }
			set
			{
				saleAvgPrice = value;
				NotifyPropertyChanged("SaleAvgPrice");
			}
		}

		private decimal? salePrice = null;
		public decimal? SalePrice
		{
			get { return salePrice; }
			set
			{
				salePrice = value;
				NotifyPropertyChanged("SalePrice");
			}
		}

		/// <summary>
		/// Like CollectTunnage, this is independent of SaleTonnage and of the sale volume; it is
		/// only ever set from outside.
		/// </summary>
		private double? saleTunnage = null;
		public double? SaleTunnage
		{
			get { return saleTunnage; }
			set
			{
				saleTunnage = value;
				NotifyPropertyChanged("SaleTunnage");
			}
		}

		private long? remainAmount = null;
		public long? RemainAmount
		{
			get { return remainAmount; }
			set
			{
				remainAmount = value;
				NotifyPropertyChanged("RemainAmount");
			}
		}

		/// <summary>
		/// Unlike the collect and sale volumes, setting RemainVolume leaves RemainTonnage
		/// untouched, so the remain tonnage must be assigned separately.
		/// </summary>
		private double? remainVolume = null;
		public double? RemainVolume
		{
			get { return remainVolume; }
			set
			{
				remainVolume = value;
				NotifyPropertyChanged("RemainVolume");
			}
		}

		private decimal? remainPrice = null;
		public decimal? RemainPrice
		{
			get { return remainPrice; }
			set
			{
				remainPrice = value;
				NotifyPropertyChanged("RemainPrice");
			}
		}

		private decimal? remainAvgPrice = null;
		public decimal? RemainAvgPrice
		{
			get { return remainAvgPrice; }
			set
			{
				remainAvgPrice = value;
				NotifyPropertyChanged("RemainAvgPrice");
			}
		}

		private double? remainTonnage = null;
		public double? RemainTonnage
		{
			get { return remainTonnage; }
			set
			{
				remainTonnage = value;
				NotifyPropertyChanged("RemainTonnage");
			}
		}

		public RemainFormInfoViewModel()
		{
		}
	}


}
