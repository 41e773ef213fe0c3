/*
 * Code-behind for a track-data summary page. The date buttons set the view model's start and end
 * dates, then call RefreshData. RefreshData queues four background queries for the header totals,
 * province sums, scan trend and county sums. Each query copies its data into the view model on the
 * UI thread. A fifth work item waits for all four, hides the busy indicator and reports the first
 * failed result. The trend scrollbar slides a window of day numbers held in ScanTrendFrom and
 * ScanTrendTo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Track;

namespace Valnetia.Pages.MyApp.Track
{
	/// <summary>
	/// TrackDataSummaryPage.xaml 的交互逻辑
	/// </summary>
	public partial class TrackDataSummaryPage
	{
		/// <summary>
		/// Set on the first Loaded event, so later Loaded events (the page being shown again) do
		/// not fetch the data again.
		/// </summary>
		private bool rendered;
		
		public TrackDataSummaryPage()
		{
			InitializeComponent();
			
		}
		#region View Events

		private void RioBtnToDay_OnClick(object sender, RoutedEventArgs e)
		{
			// The handlers read the view model through DataContext and rely on it being a
			// TrackDataSummaryViewModel.
			var vm = DataContext as TrackDataSummaryViewModel;
			vm.StartDateTime = DateTime.Now;
			vm.EndDateTime = DateTime.Now;
			RefreshData();
		}

		private void RioBtnYesterday_OnClick(object sender, RoutedEventArgs e)
		{
			var vm = DataContext as TrackDataSummaryViewModel;
			vm.StartDateTime = DateTime.Now.AddDays(-1);
			vm.EndDateTime = DateTime.Now.AddDays(-1);
			RefreshData();
		}

		private void RioBtnSeven_OnClick(object sender, RoutedEventArgs e)
		{
			var vm = DataContext as TrackDataSummaryViewModel;
			vm.StartDateTime = DateTime.Now.AddDays(-7);
			vm.EndDateTime = DateTime.Now;
			RefreshData();
		}

		private void RioBtnThirty_OnClick(object sender, RoutedEventArgs e)
		{
			var vm = DataContext as TrackDataSummaryViewModel;
			vm.StartDateTime = DateTime.Now.AddDays(-30);
			vm.EndDateTime = DateTime.Now;
			RefreshData();
		}

		private void RioBtnCustom_OnClick(object sender, RoutedEventArgs e)
		{
			// Unlike the other buttons, this one resets both dates to today without calling
			// RefreshData.
			var vm = DataContext as TrackDataSummaryViewModel;
			vm.StartDateTime = DateTime.Now;
			vm.EndDateTime = DateTime.Now;
		}

		private void DataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// Integer division of the wheel delta: one standard notch of 120 scrolls by 40 units.
			// A positive delta (wheel pushed away) lowers the offset and scrolls up.
			ScrollViewer.ScrollToVerticalOffset(ScrollViewer.VerticalOffset - (e.Delta / 3));
		}

		private void TrackDataSummaryPage_OnLoaded(object sender, RoutedEventArgs e)
		{
			if (!rendered)
			{
				rendered = true;
				RefreshData();
			}
		}

		#endregion
		
		public void RefreshData()
		{
			var vm = DataContext as TrackDataSummaryViewModel;
			// Dates are cut to yyyy-MM-dd, so the time of day is dropped. A null date gives a null
			// string to the service. Both strings are built before queuing, so all four queries
			// use the same range.
			var sTime = vm.StartDateTime?.ToString("yyyy-MM-dd");
			var eTime = vm.EndDateTime?.ToString("yyyy-MM-dd");
			var sumHeaderWir = FutureUtils.QueueWorkItem(state =>
			{
				var result = GBiz.TrackDataService.GetSumHeader(sTime, eTime);
				if (result.Flag)
				{
					var data = result.Data;
					// Invoke is synchronous and runs on the dispatcher thread, where all view
					// model collections and controls are changed.
					Dispatcher.Invoke(()=>
					{
						vm.TotalScanCount = data.TotalScanCount ?? 0;
						vm.TotalScanPersonCount = data.TotalScanPersonCount ?? 0;
						vm.TotalPrintCount = data.TotalPrintCount ?? 0;
						vm.TotalScanRegionCount = data.TotalScanRegionCount ?? 0;
					});
				}
				return result;
			});

			var sumProvinceWir = FutureUtils.QueueWorkItem(state =>
			{
				var result = GBiz.TrackDataService.GetSumProvince(sTime, eTime);
				if (result.Flag)
				{
					var list = result.Data;
					Dispatcher.Invoke(() =>
					{
						vm.ScanProvinces.Clear();
						vm.ScanProvinceRankLimits.Clear();
						foreach (var trackDataProvinceVo in list)
						{
							var viewModel = new TrackDataProvinceViewModel();
							viewModel.RegionCode = trackDataProvinceVo.RegionCode;
							viewModel.RegionName = trackDataProvinceVo.RegionName;
							viewModel.ScanCount = trackDataProvinceVo.ScanCount ?? 0;
							vm.ScanProvinces.Add(viewModel);
						}

						// Top ten provinces by ScanCount. With Nullable comparison, null counts
						// sort last, and ties keep source order. Ranks 1 to 10 follow list
						// position.
						var top10List = list.OrderByDescending(x => x.ScanCount).Take(10).ToList();
						var rank = 1;
						foreach (var trackDataProvinceVo in top10List)
						{
							var viewModel = new TrackDataProvinceViewModel();
							viewModel.Rank = rank;
							viewModel.RegionCode = trackDataProvinceVo.RegionCode;
							viewModel.RegionName = trackDataProvinceVo.RegionName;
							viewModel.ScanCount = trackDataProvinceVo.ScanCount ?? 0;
							vm.ScanProvinceRankLimits.Add(viewModel);
							rank++;
						}
						// The map gets a snapshot copy of the full province list, not the ranked
						// subset.
						GeoMapParts.LoadData(vm.ScanProvinces.ToList());
					});
				}
				return result;
			});

			var scanTrendWir = FutureUtils.QueueWorkItem(state =>
			{
				var result = GBiz.TrackDataService.GetSumTrend(sTime, eTime);
				if (result.Flag)
				{
					var trackDataTrendVoList = result.Data;
					Dispatcher.Invoke(() =>
					{
						vm.ScanTrends.Clear();
						// Starting at the extremes lets the first item set both bounds. For an
						// empty list they stay as they are, trendDays is negative and the
						// scrollbar is hidden.
						var minScanTime = DateTime.MaxValue;
						var maxScanTime = DateTime.MinValue;
						foreach (var trackDataTrendVo in trackDataTrendVoList)
						{
							var viewModel = new TrackDataScanTrendViewModel();
							viewModel.ScanTime = DateTime.Parse(trackDataTrendVo.ScanTime);
							viewModel.ScanCount = trackDataTrendVo.ScanCount ?? 0;

							if (viewModel.ScanTime.CompareTo(minScanTime) < 0)
							{
								minScanTime = viewModel.ScanTime;
							}

							if (viewModel.ScanTime.CompareTo(maxScanTime) > 0)
							{
								maxScanTime = viewModel.ScanTime;
							}
							vm.ScanTrends.Add(viewModel);
						}

						var trendDays = maxScanTime.Subtract(minScanTime).Days;
						// Only 15 days show at once. For example, a 40-day span shows min to
						// min+15, sets ScrollTrendMaximum to 25 and resets the scrollbar to 0.
						if (trendDays > 15)
						{
							maxScanTime = minScanTime.AddDays(15);
							vm.ScrollTrendMaximum = trendDays - 15;
							ScrollBarTrend.Value = 0;
							ScrollBarTrend.Visibility = Visibility.Visible;
						}
						else
						{
							ScrollBarTrend.Visibility = Visibility.Collapsed;
						}

						// Ticks divided by ticks per day gives whole day numbers counted from year
						// 1. Tag keeps the starting day, which the scrollbar uses as its base
						// offset.
						vm.ScanTrendFrom = minScanTime.Ticks / TimeSpan.FromDays(1).Ticks;
						vm.ScanTrendTo = maxScanTime.Ticks / TimeSpan.FromDays(1).Ticks;
						ScrollBarTrend.Tag = vm.ScanTrendFrom;
					});
				}
				return result;
			});

			var sumCountyWir = FutureUtils.QueueWorkItem(state =>
			{
				var result = GBiz.TrackDataService.GetSumCounty(sTime, eTime);
				if (result.Flag)
				{
					var list = result.Data;
					Dispatcher.Invoke(() =>
					{
						vm.ScanRegions.Clear();
						// The list is sorted by count before ranks are given, so rank 1 is the
						// county with the most scans.
						list = list.OrderByDescending(x => x.ScanCount).ToList();
						var rank = 1;
						foreach (var data in list)
						{
							var viewModel = new TrackDataRegionViewModel();
							viewModel.Rank = rank;
							viewModel.ProvinceCode = data.ProvinceCode;
							viewModel.ProvinceName = data.ProvinceName;
							viewModel.Address = data.Address;
							viewModel.Proportion = data.Proportion ?? 0;
							viewModel.ScanCount = data.ScanCount ?? 0;
							vm.ScanRegions.Add(viewModel);
							rank++;
						}
					});
				}
				return result;
			});

			TrackBusyIndicator.Show();
			FutureUtils.QueueWorkItem(() =>
			{
				IWaitableResult[] wirs = {sumHeaderWir, sumProvinceWir, scanTrendWir, sumCountyWir};
				// Blocks this pool thread until all four queries finish. The indicator is then
				// hidden whether they succeeded or not.
				FutureThreadPool.WaitAll(wirs);

				Dispatcher.Invoke(()=>
				{
					TrackBusyIndicator.Hide();
				});

				// Results are checked in a fixed order. Only the first failure is passed to
				// HandleTrackRemoteResult, and later failures are not reported. Successful queries
				// have already filled the view model themselves.
				var sumHeadBizVo = sumHeaderWir.GetResult() as BizVo<TrackDataHeaderVo>;
				if (!sumHeadBizVo.Flag)
				{
					Dispatcher.Invoke(() =>
					{
						ValnetiaApp.HandleTrackRemoteResult(sumHeadBizVo);
					});
					return;
				}

				var sumProvinceBizVo = sumProvinceWir.GetResult() as BizVo<List<TrackDataProvinceVo>>;
				if (!sumProvinceBizVo.Flag)
				{
					Dispatcher.Invoke(() =>
					{
						ValnetiaApp.HandleTrackRemoteResult(sumProvinceBizVo);
					});
					return;
				}

				var trackTrendBizVo = scanTrendWir.GetResult() as BizVo<List<TrackDataTrendVo>>;
				if (!trackTrendBizVo.Flag)
				{
					Dispatcher.Invoke(() =>
					{
						ValnetiaApp.HandleTrackRemoteResult(trackTrendBizVo);
					});
					return;
				}

				var sumCountyBizVo = sumCountyWir.GetResult() as BizVo<List<TrackDataRegionVo>>;
				if (!sumCountyBizVo.Flag)
				{
					Dispatcher.Invoke(() =>
					{
						ValnetiaApp.HandleTrackRemoteResult(sumCountyBizVo);
					});
					return;
				}
			});
		}

		private void ScrollBarTrend_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			var vm = DataContext as TrackDataSummaryViewModel;
			var value = (long) e.NewValue;
			// The target start day is Tag plus the scrollbar value, and newOld is its distance
			// from the current start. Both ends move by the same amount, so the window width stays
			// the same. Example: Tag 738000, value 5 and From 738002 give newV 738005, so both
			// ends shift by +3.
			var newV = Convert.ToInt64(ScrollBarTrend.Tag) + value;
			var newOld = Math.Abs(newV - vm.ScanTrendFrom);
			if (newV > vm.ScanTrendFrom)
			{
				vm.ScanTrendFrom += newOld;
				vm.ScanTrendTo += newOld;
			}
			else
			{
				vm.ScanTrendFrom -= newOld;
				vm.ScanTrendTo -= newOld;
			}
		}

		private void DrpOrderTime_OnSelectedRangeDate(object sender, DateRangeChangeEventArgs e)
		{
			// Picking a range fetches the data again using whatever dates the view model now
			// holds.
			RefreshData();
		}
	}
}
