/*
 * Shows one stock-out order in a dialog, and lets the user cancel, print or copy its serial
 * number. Load resets the view model, fetches the order through a queued work item and fills the
 * view model and its item rows through Dispatcher.Invoke. Cancel and print read the view model
 * back, so they rely on Load having filled it first. After a successful cancel, the owner passed
 * to the constructor is refreshed when it is one of two known page types. Company details are
 * copied from LocalSession each time the dialog is loaded.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Pages.Manage.Account;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.Stock;
using static Valnetia.SDK.Future.FutureUtils;

namespace Valnetia.Pages.Stock
{
  public partial class StockOutOrderInfoDialog
  {
	/// <summary>
	/// Created on the first cancel click and reused after that.
	/// </summary>
	private StockOutCancelConfirmDialog stockOutCancelConfirmDialog;

	/// <summary>
	/// The page or dialog that opened this one. It stays null with the parameterless constructor,
	/// and then a cancel refreshes nothing.
	/// </summary>
	private object own;

	public StockOutOrderInfoDialog()
	{
	  InitializeComponent();
	}

	public StockOutOrderInfoDialog(object own)
	{
	  InitializeComponent();
	  this.own = own;
	}

	private void BtnExit_Click(object sender, RoutedEventArgs e)
	{
	  DialogHost.Hide("MainDialogHost");
	}

	public void Load(string orderId)
	{
	  var stockOutOrderInfoViewModel = DataContext as StockOutOrderInfoViewModel;
	  // Resetting first clears the previous order, so a failed or empty fetch never leaves stale
	  // data showing.
	  stockOutOrderInfoViewModel.Reset();
	  stockOutOrderInfoViewModel.Id = orderId;
	  QueueWorkItem(() =>
	  {
		var stockOutOrderVoResult = GBiz.StockOutOrderService.GetStockOutOrder(orderId);
		// On a failed result, the error is shown on the UI thread and the view model keeps its
		// reset state.
		if (!stockOutOrderVoResult.Flag)
		{
		  Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(stockOutOrderVoResult));
		  return;
		}
		var stockOutOrderVo = stockOutOrderVoResult.Data;
		// A successful result with no data also leaves the reset state in place.
		if (stockOutOrderVo == null) return;
		Dispatcher.Invoke(() =>
		{
		  stockOutOrderInfoViewModel.Id = stockOutOrderVo.Id;
		  stockOutOrderInfoViewModel.StockId = stockOutOrderVo.StockId;
		  stockOutOrderInfoViewModel.Sn = stockOutOrderVo.Sn;
		  stockOutOrderInfoViewModel.StockId = stockOutOrderVo.StockId;
		  stockOutOrderInfoViewModel.StockName = stockOutOrderVo.StockName;
		  stockOutOrderInfoViewModel.StockCustomerId = stockOutOrderVo.StockCustomerId;
		  stockOutOrderInfoViewModel.StockCustomerName = stockOutOrderVo.StockCustomerName;
		  stockOutOrderInfoViewModel.StockCustomerPhone = stockOutOrderVo.StockCustomerPhone;
		  stockOutOrderInfoViewModel.OrderTime = stockOutOrderVo.OrderTime;
		  stockOutOrderInfoViewModel.AccountId = stockOutOrderVo.Id;
		  stockOutOrderInfoViewModel.AccountName = stockOutOrderVo.AccountName;
		  stockOutOrderInfoViewModel.Source = stockOutOrderVo.Source;
		  stockOutOrderInfoViewModel.Remark = stockOutOrderVo.Remark;
		  stockOutOrderInfoViewModel.OtherPrice = stockOutOrderVo.OtherPrice;
		  stockOutOrderInfoViewModel.WorkerId = stockOutOrderVo.WorkerId;
		  stockOutOrderInfoViewModel.WorkerName = stockOutOrderVo.WorkerName;
		  var stockOutOrderItemVoList = stockOutOrderVo.StockOutOrderItemList;
		  // Row numbers start at 1 and rise with each item, so the third item shows "3".
		  var s = 1;
		  // Clearing before adding stops rows from piling up when Load runs again on the same view
		  // model.
		  stockOutOrderInfoViewModel.StockOutOrderInfoItems.Clear();
		  foreach (var stockOutOrderItemVo in stockOutOrderItemVoList)
		  {
			var stockOutOrderInfoItemViewModel = new StockOutOrderInfoItemViewModel();
			stockOutOrderInfoItemViewModel.Sequence = Convert.ToString(s++);
			stockOutOrderInfoItemViewModel.Id = stockOutOrderItemVo.Id;
			stockOutOrderInfoItemViewModel.ProductId = stockOutOrderItemVo.ProductId;
			stockOutOrderInfoItemViewModel.ProductName = stockOutOrderItemVo.ProductName;
			stockOutOrderInfoItemViewModel.ProductFeatureId = stockOutOrderItemVo.ProductFeatureId;
			stockOutOrderInfoItemViewModel.ProductFeatureName = stockOutOrderItemVo.ProductFeatureName;
			stockOutOrderInfoItemViewModel.Amount = stockOutOrderItemVo.Amount;
			stockOutOrderInfoItemViewModel.SingleVolume = stockOutOrderItemVo.SingleVolume;
			stockOutOrderInfoItemViewModel.Volume = stockOutOrderItemVo.Volume;
			stockOutOrderInfoItemViewModel.Tunnage = CalcUtils.Tonnage(stockOutOrderItemVo.Volume);
			stockOutOrderInfoViewModel.StockOutOrderInfoItems.Add(stockOutOrderInfoItemViewModel);
		  }

		  //赋值
		  var stockOutOrderInfoTotal = stockOutOrderInfoViewModel.SumStockOutOrderInfoItems.FirstOrDefault();
		  // Totals go into the first summary entry only; if there is none, no totals are set.
		  if (stockOutOrderInfoTotal != null)
		  {
			var sum = stockOutOrderInfoViewModel.StockOutOrderInfoItems.Sum(x => x.Volume);
			stockOutOrderInfoTotal.Amount = stockOutOrderInfoViewModel.StockOutOrderInfoItems.Sum(x => x.Amount);
			// The volume total gets a jin unit suffix, and its tonnage comes from
			// CalcUtils.Tonnage with a ton suffix.
			stockOutOrderInfoTotal.Volume = Convert.ToString(sum ?? 0) + "斤";
			stockOutOrderInfoTotal.Tonnage = Convert.ToString(CalcUtils.Tonnage(sum ?? 0)) + "吨";
		  }
		});
	  });
	}

	private void BtnOrderCancel_Click(object sender, RoutedEventArgs e)
	{
	  // Without the cancel permission, the click does nothing.
	  if (!UI.CheckPerms("stock:out:cancel")) return;
	  if (stockOutCancelConfirmDialog == null)
	  {
		// The confirm dialog is given this dialog as its owner.
		stockOutCancelConfirmDialog = new StockOutCancelConfirmDialog(this);
	  }
	  DialogHost.Show(stockOutCancelConfirmDialog);
	}

	public void CancelStockOutOrder()
	{
	  var stockInOrderInfoViewModel = DataContext as StockOutOrderInfoViewModel;
	  QueueWorkItem(() =>
	  {
		// Cancels by the Id held in the view model, which Load set.
		var stockOutOrderVo = GBiz.StockOutOrderService.CancelStockOutOrder(stockInOrderInfoViewModel.Id);
		if (!stockOutOrderVo.Flag)
		{
		  Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(stockOutOrderVo));
		  return;
		}
		Dispatcher.Invoke(() =>
		{
		  DialogHost.Hide("MainDialogHost");
		  Growl.Success("撤销成功");
		  // Only these two owner types are refreshed; any other owner is left as it is.
		  switch (own)
		  {
			case StockOutDetailPage stockOutDetailPage:
			  stockOutDetailPage.RefreshData();
			  break;
			case AccountOrderRecordDialog accountOrderRecordDialog:
			  accountOrderRecordDialog.RefreshData();
			  break;
		  }
		});
	  });
	}

	private void BtnPrinter_OnClick(object sender, RoutedEventArgs e)
	{
	  var sor = DataContext as StockOutOrderInfoViewModel;

	  var stockOutOrderPrintVo = new StockOutOrderPrintVo();
	  //赋值
	  stockOutOrderPrintVo.StockCustomerName = sor.StockCustomerName;
	  stockOutOrderPrintVo.StockCustomerPhone = sor.StockCustomerPhone;
	  stockOutOrderPrintVo.StockName = sor.StockName;
	  stockOutOrderPrintVo.Sn = sor.Sn;
	  stockOutOrderPrintVo.OrderTime = sor.OrderTime;
	  stockOutOrderPrintVo.Remark = sor.Remark;
	  stockOutOrderPrintVo.OtherPrice = sor.OtherPrice;

	  //赋值出库单列表
	  var list = new System.Collections.Generic.List<StockOutOrderItemPrintVo>();
	  // Rows with a blank ProductFeatureId are left off the printout, and the totals below use the
	  // same filter so they match the printed rows.
	  foreach (var inOrderItemViewModel in sor.StockOutOrderInfoItems)
	  {
		if (!string.IsNullOrWhiteSpace(inOrderItemViewModel.ProductFeatureId))
		{
		  var stockOutOrderItemPrintVo = new StockOutOrderItemPrintVo();
		  stockOutOrderItemPrintVo.ProductName = inOrderItemViewModel.ProductName;
		  stockOutOrderItemPrintVo.ProductFeatureName = inOrderItemViewModel.ProductFeatureName;
		  stockOutOrderItemPrintVo.SingleVolume = inOrderItemViewModel.SingleVolume.GetValueOrDefault();
		  stockOutOrderItemPrintVo.Amount = inOrderItemViewModel.Amount.GetValueOrDefault();
		  stockOutOrderItemPrintVo.Volume = inOrderItemViewModel.Volume.GetValueOrDefault();
		  list.Add(stockOutOrderItemPrintVo);
		}
	  }

	  //赋值合计信息
	  var stockOutOrderItemPrintSumVo = new StockOutOrderItemPrintSumVo();
	  // Counts distinct feature ids. For rows f1 with volume 10, f1 with volume 5 and one blank
	  // row, two rows print, FeatureCount is 1 and TotalVolume is 15.
	  var flavourCount = sor.StockOutOrderInfoItems
	   .Where(x => !string.IsNullOrWhiteSpace(x.ProductFeatureId))
	   .Select(x => x.ProductFeatureId)
	   .Distinct().Count();
	  var sum = sor.StockOutOrderInfoItems
		.Where(x => !string.IsNullOrWhiteSpace(x.ProductFeatureId) && x.Volume.HasValue)
		.Select(x => x.Volume.Value).Sum();
	  var sumAmount = sor.StockOutOrderInfoItems
		.Where(x => !string.IsNullOrWhiteSpace(x.ProductFeatureId) && x.Amount.HasValue)
		.Select(x => x.Amount.Value).Sum();
	  stockOutOrderItemPrintSumVo.FeatureCount = flavourCount;
	  stockOutOrderItemPrintSumVo.TotalAmount = sumAmount;
	  stockOutOrderItemPrintSumVo.TotalVolume = sum;
	  // 集合赋值
	  stockOutOrderPrintVo.StockOutOrderItemList = list;
	  stockOutOrderPrintVo.StockOutOrderItemPrintSum = stockOutOrderItemPrintSumVo;

	  // The print call runs on the thread pool. The continuation is scheduled on the current
	  // synchronization context, so HandleRemoteResult runs on the UI thread.
	  Task.Run(() => GBiz.StockOutOrderService.PrintStockOutOrder(stockOutOrderPrintVo))
		.ContinueWith(task =>
			{
			  if (task.IsCompleted)
			  {
				var bizVo = task.Result;
				if (!bizVo.Flag)
				{
				  UIHelper.HandleRemoteResult(bizVo);
				}
			  }
			},
		TaskScheduler.FromCurrentSynchronizationContext());
	}

	private void StockOutOrderInfoDialog_OnLoaded(object sender, RoutedEventArgs e)
	{
	  var stockOutOrderInfoViewModel = DataContext as StockOutOrderInfoViewModel;
	  // Runs on every Loaded event, so the company fields follow the current LocalSession values.
	  stockOutOrderInfoViewModel.CompanyName = LocalSession.CompanyName;
	  stockOutOrderInfoViewModel.CompanyAddress = LocalSession.CompanyDetailAddress;
	  stockOutOrderInfoViewModel.CompanyPhone = LocalSession.CompanyPhone;
	}

	private void BtnCopySn_Click(object sender, RoutedEventArgs e)
	{
	  try
	  {
		// Clipboard access can throw; any exception shows an error and returns before the success
		// message.
		Clipboard.SetDataObject((DataContext as StockOutOrderInfoViewModel).Sn);
	  }
	  catch (Exception)
	  {
		Growl.Error("复制失败");
		return;
	  }
	  Growl.Success("复制成功");
	}
  }
}
