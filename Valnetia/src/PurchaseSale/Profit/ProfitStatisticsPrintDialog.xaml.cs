/*
 * Prints the profit statistics shown on a ProfitStatisticsPage. On load, RefreshData sets the copy
 * count to 1 and fetches the printer list on a worker. A second worker waits for that list and
 * then preselects the printer saved under "profit_stats_printer_name". Printing checks the printer
 * and count, then branches. The 80MM path sends the figures to ProfitService for remote printing.
 * The other path fills a ProfitStatisticsFlow and prints it locally through WPF. Both paths store
 * the chosen printer name for the next time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.ViewModels;
using Valnetia.ViewModels.PurchaseSale.Profit;
using Valnetia.SDK.Future;

namespace Valnetia.Pages.PurchaseSale.Profit
{
    /// <summary>
    /// ProfitStatisticsPrintDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ProfitStatisticsPrintDialog
    {
        #region 属性

        /// <summary>
        /// Supplies the figures to print through its ProfitStatisticsViewModel; it is set once in
        /// the constructor.
        /// </summary>
        private ProfitStatisticsPage _profitStatisticsPage;
        /// <summary>
        /// Created on the first A4 print and reused, so each later print refills the same view
        /// model.
        /// </summary>
        private ProfitStatisticsFlow _profitStatisticsFlow;

        #endregion

        #region 构造方法

        public ProfitStatisticsPrintDialog(ProfitStatisticsPage profitStatisticsPage)
        {
            InitializeComponent();
            this._profitStatisticsPage = profitStatisticsPage;
        }
        #endregion

        #region 事件

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide(ZoneDefine.MainDialogHost);
        }

        /// <summary>
        /// The clicked button is handed to the print methods, which disable it while the print is
        /// in progress.
        /// </summary>
        private void BtnPrint_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            ProfitStatisticsPrintViewModel rowModel = DataContext as ProfitStatisticsPrintViewModel;
            string selectedPrinterId = rowModel.PrinterId;
            int printCount = rowModel.PrintCount;

            PrinterViewModel selectedPrinter = rowModel.Printers.FirstOrDefault(x => x.Id == selectedPrinterId);

            // The selected id must match an entry in the current Printers list. An id remembered
            // from a printer that is no longer listed fails here just like an empty id.
            if (String.IsNullOrWhiteSpace(selectedPrinterId) || selectedPrinter == null)
            {
                Growl.Error("打印机型不能为空");
                return;
            }
            // A count of zero or less is rejected and the dialog stays open.
            if (rowModel.PrintCount <= 0)
            {
                Growl.Error("打印张数必须大于0");
                return;
            }
            string printerName = selectedPrinter.Name;
            // Any printer type other than Printer80MM takes the A4 path.
            if (rowModel.PrinterType == ProfitStatisticsPrintViewModel.PrinterTypeEnum.Printer80MM)
            {
                Print80MM(button, printerName, printCount);

            }
            else
            {
                PrintA4(button, printerName, printCount);
            }

            // Hides the dialog as soon as printing has been started, before the background work
            // completes; PrintA4 hides the host again once its queued printing finishes.
            DialogHost.Hide(ZoneDefine.MainDialogHost);

        }

        #region 打印

        /// <summary>
        /// Copies every figure except the company name into a ProfitStatisticsReportPrintVo on the
        /// UI thread. The actual printing is then done by ProfitService on a worker, not by WPF.
        /// </summary>
        public void Print80MM(Button button,string printerName, int printCount)
        {
            button.IsEnabled = false;
            ProfitStatisticsViewModel rowModel = _profitStatisticsPage.DataContext as ProfitStatisticsViewModel;
            ProfitStatisticsReportPrintVo profitPrintVo = new ProfitStatisticsReportPrintVo();
            profitPrintVo.StartTime = rowModel.StartTime;
            profitPrintVo.EndTime = rowModel.EndTime;
            profitPrintVo.BuildTime = rowModel.BuildTime;
            profitPrintVo.ExchangeCollectPrice = rowModel.ExchangeCollectPrice;
            profitPrintVo.ExchangeSalePrice = rowModel.ExchangeSalePrice;            
            profitPrintVo.RemainProfitLossCost = rowModel.RemainProfitLossCost;
            profitPrintVo.RemainActualCost = rowModel.RemainActualCost;
            profitPrintVo.AttendanceSalaryPrice = rowModel.AttendanceSalaryPrice;
            profitPrintVo.GrossProfitPrice = rowModel.GrossProfitPrice;            
            profitPrintVo.StockOtherPrice = rowModel.StockOtherPrice;
            profitPrintVo.BusinessProfitPrice = rowModel.BusinessProfitPrice;
            profitPrintVo.ExpenseIncomePrice = rowModel.ExpenseIncomePrice;
            profitPrintVo.TallyBookIncomePrice = rowModel.TallyBookIncomePrice;
            profitPrintVo.ExpenseOutcomePrice = rowModel.ExpenseOutcomePrice;
            profitPrintVo.TallyBookOutcomePrice = rowModel.TallyBookOutcomePrice;
            profitPrintVo.RetainedProfitPrice = rowModel.RetainedProfitPrice;
            profitPrintVo.ProductProfitRate = rowModel.ProductProfitRate;            
            profitPrintVo.InvestmentRate = rowModel.InvestmentRate;

            FutureUtils.QueueWorkItem(new SDK.Future.Action(() =>
            {
                BizVo result = GBiz.ProfitService.PrintStatistics(printerName, (short)printCount, profitPrintVo);

                // The button is re-enabled whether the service call succeeded or failed.
                this.Dispatcher.Invoke(() =>
                {
                    button.IsEnabled = true;
                });
                // The printer name is saved only after a successful print, so a failed print keeps
                // the previously remembered printer.
                if (!result.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        UIHelper.HandleRemoteResult(result);
                    });
                    return;
                }
                // 记录本次打印机
                GBiz.DataConfigService.SetDataConfig("profit_stats_printer_name", printerName);
            }), WorkItemPriority.Immediate);

        }
        
        /// <summary>
        /// Unlike the 80MM path, this one also copies CompanyName, and it prints the flow view
        /// locally through WPF instead of calling a service.
        /// </summary>
        public void PrintA4(Button button, string printerName, int printCount)
        {
            button.IsEnabled = false;
            ProfitStatisticsViewModel rowModel = _profitStatisticsPage.DataContext as ProfitStatisticsViewModel;
            if (_profitStatisticsFlow == null)
            {
                _profitStatisticsFlow = new ProfitStatisticsFlow();
            }
            ProfitStatisticsFlowViewModel statisticsPrintViewModel = _profitStatisticsFlow.DataContext as ProfitStatisticsFlowViewModel;
            statisticsPrintViewModel.StartTime = rowModel.StartTime;
            statisticsPrintViewModel.EndTime = rowModel.EndTime;
            statisticsPrintViewModel.BuildTime = rowModel.BuildTime;
            statisticsPrintViewModel.CompanyName = rowModel.CompanyName;
            statisticsPrintViewModel.ExchangeCollectPrice = rowModel.ExchangeCollectPrice;
            statisticsPrintViewModel.ExchangeSalePrice = rowModel.ExchangeSalePrice;
            statisticsPrintViewModel.RemainProfitLossCost = rowModel.RemainProfitLossCost;
            statisticsPrintViewModel.RemainActualCost = rowModel.RemainActualCost;
            statisticsPrintViewModel.AttendanceSalaryPrice = rowModel.AttendanceSalaryPrice;
            statisticsPrintViewModel.GrossProfitPrice = rowModel.GrossProfitPrice;
            statisticsPrintViewModel.StockOtherPrice = rowModel.StockOtherPrice;
            statisticsPrintViewModel.BusinessProfitPrice = rowModel.BusinessProfitPrice;
            statisticsPrintViewModel.ExpenseIncomePrice = rowModel.ExpenseIncomePrice;
            statisticsPrintViewModel.TallyBookIncomePrice = rowModel.TallyBookIncomePrice;
            statisticsPrintViewModel.ExpenseOutcomePrice = rowModel.ExpenseOutcomePrice;
            statisticsPrintViewModel.TallyBookOutcomePrice = rowModel.TallyBookOutcomePrice;
            statisticsPrintViewModel.RetainedProfitPrice = rowModel.RetainedProfitPrice;
            statisticsPrintViewModel.ProductProfitRate = rowModel.ProductProfitRate;
            statisticsPrintViewModel.InvestmentRate = rowModel.InvestmentRate;


            // The print queue is set directly by name on the local print server; the PrintDialog
            // window itself is never shown to the user.
            PrintDialog pdlg = new PrintDialog();
            PrintServer printServer = new LocalPrintServer();
            pdlg.PrintQueue = new PrintQueue(printServer, printerName);

            DocumentPaginator paginator = ((IDocumentPaginatorSource)_profitStatisticsFlow).DocumentPaginator;

            // Printing is queued at ApplicationIdle, which runs after the higher-priority
            // dispatcher work such as applying the bindings changed above.
            this.Dispatcher.BeginInvoke(new SDK.Future.Action(() =>
            {
                // Each copy is a separate job. For example, with printCount 3 PrintDocument is
                // called three times, each job titled "利润统计打印".
                while (printCount > 0)
                {
                    pdlg.PrintDocument(paginator, "利润统计打印");
                    printCount--;
                }
                button.IsEnabled = true;
                DialogHost.Hide(ZoneDefine.MainDialogHost);
            }), DispatcherPriority.ApplicationIdle);

            // Here the printer name is saved without waiting for the print and regardless of its
            // outcome.
            FutureUtils.QueueWorkItem(new SDK.Future.Action(() =>
            {
                // 记录本次打印机
                GBiz.DataConfigService.SetDataConfig("profit_stats_printer_name", printerName);
            }), WorkItemPriority.Immediate);
        }

        #endregion
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide(ZoneDefine.MainDialogHost);
        }

        #endregion

        #region 辅助方法


        /// <summary>
        /// Runs on every load, so reopening the dialog refetches the printers and resets the count.
        /// </summary>
        private void ProfitStatisticsPrintDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }


        public void RefreshData()
        {
            // 组装数据
            ProfitStatisticsPrintViewModel rowModel = DataContext as ProfitStatisticsPrintViewModel;
            rowModel.PrintCount = 1;

            // The first work item returns its load result so the second one can block on GetResult
            // until the list is in place.
            IWorkItemResult printerListWir = FutureUtils.QueueWorkItem(state =>
            {
                BizVo<List<string>> loadResult = GBiz.CommonService.GetPrinters();
                List<string> printerList = loadResult.Data;

                // Dispatcher.Invoke is synchronous. Printers is therefore rebuilt before this work
                // item returns.
                Dispatcher.Invoke(new System.Action((() =>
                {
                    // Clearing first stops repeated loads from duplicating entries; a null or
                    // empty list leaves Printers empty.
                    rowModel.Printers.Clear();
                    if (printerList != null && printerList.Count > 0)
                    {
                        foreach (string printerName in printerList)
                        {
                            PrinterViewModel printerViewModel = new PrinterViewModel();
                            // Id and Name are both the printer name, so PrinterId effectively
                            // holds the name.
                            printerViewModel.Id = printerName;
                            printerViewModel.Name = printerName;
                            rowModel.Printers.Add(printerViewModel);
                        }
                    }

                })));
                return loadResult;
            });

            FutureUtils.QueueWorkItem(new SDK.Future.Action(() =>
            {
                string printerName = GBiz.DataConfigService.GetDataConfigValue("profit_stats_printer_name");
                // Waits for the first work item, so the remembered name is matched against the
                // fresh list rather than an empty or stale one.
                printerListWir.GetResult();
                if (!String.IsNullOrWhiteSpace(printerName))
                {
                    PrinterViewModel lastPrinter = rowModel.Printers.FirstOrDefault(x => x.Name == printerName);
                    // If the remembered printer is no longer installed, PrinterId keeps its
                    // current value.
                    if (lastPrinter != null)
                    {
                        rowModel.PrinterId = lastPrinter.Id;
                    }
                }
            }), WorkItemPriority.Immediate);


        }

        /// <summary>
        /// Compares the radio button's Content as text. Only "80MM" selects the 80MM path; any
        /// other label maps to ProfitStatisticsPrinter, which prints through PrintA4.
        /// </summary>
        private void RbtnPrintType_OnChecked(object sender, RoutedEventArgs e)
        {
            ProfitStatisticsPrintViewModel rowModel = DataContext as ProfitStatisticsPrintViewModel;
            RadioButton radioButton = sender as RadioButton;
            if (Convert.ToString(radioButton.Content) == "80MM")
            {
                rowModel.PrinterType = ProfitStatisticsPrintViewModel.PrinterTypeEnum.Printer80MM;
            }
            else
            {
                rowModel.PrinterType = ProfitStatisticsPrintViewModel.PrinterTypeEnum.ProfitStatisticsPrinter;
            }

        }
        #endregion
    }
}
