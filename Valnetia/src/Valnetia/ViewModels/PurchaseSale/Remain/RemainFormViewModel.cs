/*
 * Backs the remain report form. It holds lookup lists of products, product features and shippers,
 * the search filters (date range, product, shipper), the detail rows and a separate one-row total
 * collection. RefreshSummary totals the detail rows column by column and appends the result as the
 * last detail row. Because it reads RemainFormInfos, the rows must be loaded before it is called.
 * Replacing any collection raises a notification for that collection property, and every scalar
 * setter notifies on each assignment.
 */
using SeldaTro.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Valnetia.ViewModels.PurchaseSale.Remain
{
	public class RemainFormViewModel : PropertyChangedBase
	{
		#region properties
		private ObservableCollection<ProductViewModel> products = new ObservableCollection<ProductViewModel>();
		public ObservableCollection<ProductViewModel> Products
		{
			get { return products; }
			set { 
				products = value; 
				NotifyPropertyChanged("Products");
			}
		}

		private ObservableCollection<ProductFeatureViewModel> productFeatures = new ObservableCollection<ProductFeatureViewModel>();
		public ObservableCollection<ProductFeatureViewModel> ProductFeatures
		{
			get { return productFeatures; }
			set {
				productFeatures = value;
				NotifyPropertyChanged("ProductFeatures");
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

		private ObservableCollection<RemainFormInfoViewModel> remainFormInfos = new ObservableCollection<RemainFormInfoViewModel>();
		public ObservableCollection<RemainFormInfoViewModel> RemainFormInfos
		{
			get { return remainFormInfos; }
			set {
				remainFormInfos = value;
				NotifyPropertyChanged("RemainFormInfos");
			}
		}

		private ObservableCollection<RemainFormInfoViewModel> sumRemainFormInfos = new ObservableCollection<RemainFormInfoViewModel>();
		public ObservableCollection<RemainFormInfoViewModel> SumRemainFormInfos
		{
			get { return sumRemainFormInfos; }
			set
			{
				sumRemainFormInfos = value;
				NotifyPropertyChanged("SumRemainFormInfos");
			}
		}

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
			set
			{
				endDateTime = value;
				NotifyPropertyChanged("EndDateTime");
			}
		}

		private string searchProductId;
		public string SearchProductId
		{
			get { return searchProductId; }
			set { 
				searchProductId = value;
				NotifyPropertyChanged("SearchProductId");
			}
		}

		private string searchShipperId;
		public string SearchShipperId
		{
			get { return searchShipperId; }
			set
			{
				searchShipperId = value;
				NotifyPropertyChanged("SearchShipperId");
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
		#endregion
		/// <summary>
		/// SumRemainFormInfos starts as a new empty collection, so this seeds it with a single row
		/// labelled 总计 whose figures are all null. No method here updates that row afterwards.
		/// </summary>
		public RemainFormViewModel()
		{
			if (SumRemainFormInfos.Count == 0)
			{
				SumRemainFormInfos.Add(new RemainFormInfoViewModel
				{
					FeatureName = "总计",
				});
			}
		}


		/// <summary>
		/// Builds a total row with FeatureId "0". Each Sum over a nullable column skips null cells
		/// and yields 0 when all cells are null or the list is empty. For example, CollectAmount
		/// values 3, null and 5 give 8. Volumes, prices and tunnage are rounded to 4 places through
		/// CalcUtils.Round.
		/// </summary>
		public void RefreshSummary()
		{
			RemainFormInfoViewModel remainFormInfoViewModel = new RemainFormInfoViewModel();
			remainFormInfoViewModel.FeatureId = "0";
			remainFormInfoViewModel.FeatureName = "总计";
			remainFormInfoViewModel.CollectAmount = RemainFormInfos.Sum(x => x.CollectAmount);
			// Assigning CollectVolume runs its setter, so CollectTonnage on the total row is
			// derived from the summed volume rather than summed from the rows, unlike
			// CollectTunnage below.
			remainFormInfoViewModel.CollectVolume = CalcUtils.Round(RemainFormInfos.Sum(x => x.CollectVolume), 4);
			remainFormInfoViewModel.CollectPrice = CalcUtils.Round(RemainFormInfos.Sum(x => x.CollectPrice), 4);
			remainFormInfoViewModel.CollectTunnage = CalcUtils.Round(RemainFormInfos.Sum(x => x.CollectTunnage), 4);
			// The average is the total price divided by the total volume, both already rounded,
			// and rounded again to 4 places. For example, a price of 1000 over a volume of 8 gives
			// 125. A null volume is passed as 0, and a zero divisor is left to DivideRoundValue.
			// Price and volume must be assigned before this line reads them.
			remainFormInfoViewModel.CollectAvgPrice = CalcUtils.DivideRoundValue(remainFormInfoViewModel.CollectPrice.Value, remainFormInfoViewModel.CollectVolume.GetValueOrDefault(), 4);

			remainFormInfoViewModel.SaleAmount = RemainFormInfos.Sum(x => x.SaleAmount);
			remainFormInfoViewModel.SaleVolume = CalcUtils.Round(RemainFormInfos.Sum(x => x.SaleVolume), 4);
			remainFormInfoViewModel.SalePrice = CalcUtils.Round(RemainFormInfos.Sum(x => x.SalePrice), 4);
			remainFormInfoViewModel.SaleTunnage = CalcUtils.Round(RemainFormInfos.Sum(x => x.SaleTunnage), 4);
			// Same scheme for sales. Assigning SaleVolume above has already derived SaleTonnage
			// from the summed volume.
			remainFormInfoViewModel.SaleAvgPrice = CalcUtils.DivideRoundValue(remainFormInfoViewModel.SalePrice.Value, remainFormInfoViewModel.SaleVolume.GetValueOrDefault(), 4);

			remainFormInfoViewModel.RemainAmount = RemainFormInfos.Sum(x => x.RemainAmount);
			// RemainVolume derives no tonnage, so RemainTonnage is summed directly from the rows
			// on the next line.
			remainFormInfoViewModel.RemainVolume = CalcUtils.Round(RemainFormInfos.Sum(x => x.RemainVolume), 4);
			remainFormInfoViewModel.RemainPrice = CalcUtils.Round(RemainFormInfos.Sum(x => x.RemainPrice), 4);
			remainFormInfoViewModel.RemainTonnage = CalcUtils.Round(RemainFormInfos.Sum(x => x.RemainTonnage), 4);
			remainFormInfoViewModel.RemainAvgPrice = CalcUtils.DivideRoundValue(remainFormInfoViewModel.RemainPrice.Value, remainFormInfoViewModel.RemainVolume.GetValueOrDefault(), 4);

			// The sums above are taken before this Add, so the new row does not count itself. A
			// second call would include this row in its sums, so call the method once per freshly
			// loaded set of rows.
			RemainFormInfos.Add(remainFormInfoViewModel);
		}
	}
}
