/*
 * Fetches profit figures from a remote profit service and prints them as either a landscape
 * per-specification table or a narrow profit-statement slip. ListProduct and StatisticsReport
 * build the same filter request, pass it to the injected ProfitHttpService, and run one shared
 * chain of checks: null response, then HTTP status, then null body, then business code. They turn
 * the remote data into view objects wrapped in BizVo. PrintProduct and PrintStatistics first
 * require a usable printer configuration from GBiz.PurchaserConfigService. They then lay out rows
 * on a printer object from PrinterFactory and only send the job when Start is called.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using SeldaTro.Model.Entity;
using SeldaTro.Model.Lite;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Framework.Stamp;
using Valnetia.SDK.Inject.Annotation;
using LiteDB;


namespace SeldaTro.Service.Gather
{
    /// <summary>
    /// Registered for injection, so ProfitHttpService is expected to be filled in by the container
    /// rather than by callers.
    /// </summary>
    [InjectService]
    public class ProfitService
    {
        /// <summary>
        /// Every remote call in this class goes through this property, so ListProduct and
        /// StatisticsReport depend on it being set before they run.
        /// </summary>
        [InjectProperty]
        public ProfitHttpService ProfitHttpService { get; set; }

        /// <summary>
        /// Returns one ProfitProductVO per record the server sends back, in the server's order.
        /// Failures are reported through BizVo, not thrown, and each failure stage carries a
        /// different message or code so the caller can tell network, HTTP and business errors
        /// apart.
        /// </summary>
        public BizVo<List<ProfitProductVO>> ListProduct(string sTime, string eTime, List<string> shipperIdList, string productId, List<String> featureIdList)
        {
            // The five filter values are copied into the request unchanged, with no checks here.
            // Null lists or an empty productId go to the server as given.
            ScanProfitListReqRO scanProfitListReqRo = new ScanProfitListReqRO();
            scanProfitListReqRo.StartTime = sTime;
            scanProfitListReqRo.EndTime = eTime;
            scanProfitListReqRo.ShipperIdList = shipperIdList;
            scanProfitListReqRo.FeatureIdList = featureIdList;
            scanProfitListReqRo.ProductId = productId;
            // A null response is treated as a network failure, which is why it is checked before
            // StatusCode is read.
            var response = ProfitHttpService.ListProduct(scanProfitListReqRo);

            // Code 1500 is attached only to this network case; the next two failures carry a
            // message alone.
            if (response == null)
            {
                return BizVo.Failure<List<ProfitProductVO>>(1500, "您的网络状态异常，请检查后重试！");
            }

            // Any status other than exactly 200 fails, including other 2xx codes.
            if ((int)response.StatusCode != 200)
            {
                return BizVo.Failure<List<ProfitProductVO>>("服务器发生错了");
            }
            var httpRemote = response.Body;

            // A 200 response with no parseable body is reported separately from an HTTP error.
            if (httpRemote == null)
            {
                return BizVo.Failure<List<ProfitProductVO>>("服务器发生错了,原因：无效数据");
            }

            // 1000 is the success code of the server's own envelope. Any other value is passed up
            // with the server's code and Mistake text, so the caller sees the server's reason.
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<ProfitProductVO>>(httpRemote.Code, httpRemote.Mistake);
            }

            // Null or empty Data is not an error: the method falls through and returns success
            // with an empty list.
            var productListRespRos = httpRemote.Data;
            List<ProfitProductVO> productVos = new List<ProfitProductVO>();
            if (productListRespRos != null && productListRespRos.Count > 0)
            {
                foreach (var productRespRo in productListRespRos)
                {
                    // Fields are copied one by one with no conversion or rounding. A field added
                    // to the response object shows up in the UI only if a line for it is added
                    // here.
                    ProfitProductVO productVo = new ProfitProductVO();
                    productVo.ProductId = productRespRo.ProductId;
                    productVo.ProductName = productRespRo.ProductName;
                    productVo.FeatureId = productRespRo.FeatureId;
                    productVo.FeatureName = productRespRo.FeatureName;
                    productVo.ExchangeCollectVolume = productRespRo.ExchangeCollectVolume;
                    productVo.ExchangeCollectPrice = productRespRo.ExchangeCollectPrice;
                    productVo.ExchangeCollectAvgPrice = productRespRo.ExchangeCollectAvgPrice;
                    productVo.ExchangeSaleVolume = productRespRo.ExchangeSaleVolume;
                    productVo.ExchangeSalePrice = productRespRo.ExchangeSalePrice;
                    productVo.ExchangeSaleAvgPrice = productRespRo.ExchangeSaleAvgPrice;
                    productVo.RemainPrice = productRespRo.RemainPrice;
                    productVo.RemainVolume = productRespRo.RemainVolume;
                    productVo.RemainActualCost = productRespRo.RemainActualCost;
                    productVo.RemainAvgPrice = productRespRo.RemainAvgPrice;
                    productVo.RemainProfitLossCost = productRespRo.RemainProfitLossCost;
                    productVo.ProfitRate = productRespRo.ProfitRate;
                    productVo.ProfitLossPrice = productRespRo.ProfitLossPrice;
                    productVo.ProfitLossRate = productRespRo.ProfitLossRate;
                    productVo.TotalAssetPrice = productRespRo.TotalAssetPrice;
                    productVos.Add(productVo);
                }
            }
            // Success always carries a non-null list, so callers can bind it without a null check.
            return BizVo.Success<List<ProfitProductVO>>(productVos);
        }

        /// <summary>
        /// Uses the same request shape and the same failure chain as ListProduct, but returns one
        /// aggregated report instead of a list.
        /// </summary>
        public BizVo<ProfitStatisticsReportVo> StatisticsReport(string sTime, string eTime, List<string> shipperIdList, string productId, List<String> featureIdList)
        {
            ScanProfitListReqRO scanProfitListReqRo = new ScanProfitListReqRO();
            scanProfitListReqRo.StartTime = sTime;
            scanProfitListReqRo.EndTime = eTime;
            scanProfitListReqRo.ShipperIdList = shipperIdList;
            scanProfitListReqRo.FeatureIdList = featureIdList;
            scanProfitListReqRo.ProductId = productId;
            // Only the remote endpoint differs from ListProduct; the filter semantics are
            // identical.
            var response = ProfitHttpService.StatisticsReport(scanProfitListReqRo);

            if (response == null)
            {
                return BizVo.Failure<ProfitStatisticsReportVo>(1500, "您的网络状态异常，请检查后重试！");
            }

            if ((int)response.StatusCode != 200)
            {
                return BizVo.Failure<ProfitStatisticsReportVo>("服务器发生错了");
            }
            var httpRemote = response.Body;

            if (httpRemote == null)
            {
                return BizVo.Failure<ProfitStatisticsReportVo>("服务器发生错了,原因：无效数据");
            }

            // As in ListProduct, a non-1000 business code is passed through with the server's own
            // message.
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<ProfitStatisticsReportVo>(httpRemote.Code, httpRemote.Mistake);
            }

            // If Data is null, the method still succeeds and returns a freshly constructed report
            // with its properties left at their defaults.
            var reportRo = httpRemote.Data;
            ProfitStatisticsReportVo reportVo = new ProfitStatisticsReportVo();
            if (reportRo != null)
            {
                // Each remote figure is nullable, and a missing one is shown as 0 instead of
                // blank. For example, a null StockOtherPrice becomes 0 while the other fields keep
                // their server values.
                reportVo.ExchangeCollectPrice = reportRo.ExchangeCollectPrice ?? 0;
                reportVo.ExchangeSalePrice = reportRo.ExchangeSalePrice ?? 0;
                reportVo.RemainProfitLossCost = reportRo.RemainProfitLossCost ?? 0;
                reportVo.RemainActualCost = reportRo.RemainActualCost ?? 0;
                reportVo.AttendanceSalaryPrice = reportRo.AttendanceSalaryPrice ?? 0;
                reportVo.GrossProfitPrice = reportRo.GrossProfitPrice ?? 0;
                reportVo.StockOtherPrice = reportRo.StockOtherPrice ?? 0;
                reportVo.BusinessProfitPrice = reportRo.BusinessProfitPrice ?? 0;
                reportVo.ExpenseIncomePrice = reportRo.ExpenseIncomePrice ?? 0;
                reportVo.TallyBookIncomePrice = reportRo.TallyBookIncomePrice ?? 0;
                reportVo.ExpenseOutcomePrice = reportRo.ExpenseOutcomePrice ?? 0;
                reportVo.TallyBookOutcomePrice = reportRo.TallyBookOutcomePrice ?? 0;
                reportVo.RetainedProfitPrice = reportRo.RetainedProfitPrice ?? 0;
                reportVo.ProductProfitRate = reportRo.ProductProfitRate ?? 0;
                reportVo.InvestmentRate = reportRo.InvestmentRate ?? 0;
            }
            return BizVo.Success<ProfitStatisticsReportVo>(reportVo);
        }

        /// <summary>
        /// Prints the per-specification profit table from data the caller has already loaded.
        /// Nothing is fetched from the server here. The values in profitPrintVo are printed exactly
        /// as supplied.
        /// </summary>
        public BizVo PrintProduct(ProfitPrintVO profitPrintVo)
        {
            // The stored printer configuration is the only source of printer name, driver,
            // margins, paper type and copy count for this report.
            BizVo<PurchaserConfigPrinterVo> vo = GBiz.PurchaserConfigService.GetPrinter();
            if (!vo.Flag)
            {
                return BizVo.Failure(vo.Code, vo.Mistake);
            }
            PurchaserConfigPrinterVo printerVo = vo.Data;
            // The printer name and the driver type are both required. Either one blank stops the
            // method before any printer object is created.
            if (string.IsNullOrWhiteSpace(printerVo.SmallPrinterName))
            {
                return BizVo.Failure("请在“设置”-“打印设置”中选择打印机。");
            }
            if (string.IsNullOrWhiteSpace(printerVo.PrinterDriver))
            {
                return BizVo.Failure("还未设置打印机类型，请设置打印机类型");
            }

            string startTime = profitPrintVo.StartTime;
            string endTime = profitPrintVo.EndTime;
            string shipperName = profitPrintVo.ShipperName;
            string productName = profitPrintVo.ProductName;
            // The print timestamp comes from the local machine clock at call time, not from the
            // report's time range.
            string exportTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            List<ProfitProductPrintVO> productPrints = profitPrintVo.ProfitProductList;

            // The logged-in user supplies the company name for the title row.
            AuthUserLite user = LocalSession.AuthUser;

            string printerName = printerVo.SmallPrinterName;
            string printerDriver = printerVo.PrinterDriver;
            int pageSize = printerVo.SmallPageType;

            // Missing margins default to 0 through GetValueOrDefault. The stored SmallPageType
            // integer is cast straight to PaperWidth, so it must match one of that enum's values.
            var printer = PrinterFactory.GetPrinter(printerName, (float)printerVo.SmallLeftMargin.GetValueOrDefault(), (float)printerVo.SmallTopMargin.GetValueOrDefault(), (PaperWidth)pageSize);
            // The table has fifteen columns, so it is forced to landscape and given a fixed actual
            // width of 1350 for the column layout, whatever the configured paper type is.
            printer.PrintDocument.DefaultPageSettings.Landscape = true;
            printer.PaperActualWidth = 1350;
            printer.DefaultPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash; // 设置虚线样式
            // The configured copy count is honoured only when the driver is exactly "SmallPrinter"
            // (case-sensitive). Any other driver prints one copy.
            if (printerDriver == "SmallPrinter")
            {
                printer.PageCount = (short)printerVo.SmallPrinterCount;
            }
            else
            {
                printer.PageCount = (short)1;
            }
            int fontSize = 12;
            var boundary = new Boundary(0);// 一部分的边界的宽度

            // The first header row holds five cells: range, shipper and product on the left, title
            // in the middle, print time on the right. They stay on one row because NewRow is not
            // called until after the time cell.
            printer.PrintText(("统计范围：" + startTime + " - " + endTime), "auto", boundary, fontSize, Align.LeftTop);
            printer.PrintText("收购商：" + shipperName, "*", boundary, fontSize, Align.LeftTop);
            printer.PrintText("商品：" + productName, "*", boundary, fontSize, Align.LeftTop);

            printer.PrintText(user.CompanyName + " 利润表", "auto", boundary, fontSize, Align.CenterTop);
            printer.PrintText("制表时间：" + exportTime, "4*", boundary, fontSize, Align.RightTop);
            // The horizontal line is drawn on its own row, under the header and above the column
            // titles.
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();

            // This boundary is used for every table cell and leaves padding on two opposite sides;
            // the header cells above use a zero boundary.
            var contentBoundary = new Boundary(0, 4, 0, 4);
            printer.NewRow();
            // A vertical line is drawn before each cell and once more after the last one, so
            // fifteen columns need sixteen vertical lines per row.
            printer.PrintVerticalLineWidthPen();
            // The column titles must stay in the same order as the value cells in the loop below;
            // reordering one without the other shifts values under the wrong titles.
            printer.PrintText("规格名称", "*", contentBoundary, fontSize, Align.CenterTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("收购重量", "*", contentBoundary, fontSize, Align.CenterTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("收购金额", "*", contentBoundary, fontSize, Align.CenterTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("收购平均价", "*", contentBoundary, fontSize, Align.CenterTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("出售重量", "*", contentBoundary, fontSize, Align.CenterTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("出售金额", "*", contentBoundary, fontSize, Align.CenterTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("出售平均价", "*", contentBoundary, fontSize, Align.CenterTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("余货重量", "*", contentBoundary, fontSize, Align.CenterTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("余货平均价", "*", contentBoundary, fontSize, Align.CenterTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("余货盈亏成本", "*", contentBoundary, fontSize, Align.CenterTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("余货实际成本", "*", contentBoundary, fontSize, Align.CenterTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("盈亏金额", "*", contentBoundary, fontSize, Align.CenterTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("盈亏率", "*", contentBoundary, fontSize, Align.CenterTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("利润率", "*", contentBoundary, fontSize, Align.CenterTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("总资产", "*", contentBoundary, fontSize, Align.CenterTop);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            // Every row, including this title row, is closed by moving to a new row and drawing a
            // horizontal line, which gives the table its grid.
            printer.PrintHorizontalLineWidthPen();// 横线（处理间隔）

            // There is one table row per entry, in list order, with no paging or totals added
            // here.
            foreach (var productPrint in productPrints)
            {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                // FeatureName is printed as is. Every numeric cell after it goes through
                // Convert.ToString, so the number format follows the current culture.
                printer.PrintText(productPrint.FeatureName, "*", contentBoundary, fontSize, Align.CenterTop);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(productPrint.ExchangeCollectVolume), "*", contentBoundary, fontSize, Align.CenterTop);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(productPrint.ExchangeCollectPrice), "*", contentBoundary, fontSize, Align.CenterTop);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(productPrint.ExchangeCollectAvgPrice), "*", contentBoundary, fontSize, Align.CenterTop);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(productPrint.ExchangeSaleVolume), "*", contentBoundary, fontSize, Align.CenterTop);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(productPrint.ExchangeSalePrice), "*", contentBoundary, fontSize, Align.CenterTop);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(productPrint.ExchangeSaleAvgPrice), "*", contentBoundary, fontSize, Align.CenterTop);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(productPrint.RemainVolume), "*", contentBoundary, fontSize, Align.CenterTop);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(productPrint.RemainAvgPrice), "*", contentBoundary, fontSize, Align.CenterTop);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(productPrint.RemainProfitLossCost), "*", contentBoundary, fontSize, Align.CenterTop);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(productPrint.RemainActualCost), "*", contentBoundary, fontSize, Align.CenterTop);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(productPrint.ProfitLossPrice), "*", contentBoundary, fontSize, Align.CenterTop);
                printer.PrintVerticalLineWidthPen();
                // The two rate columns get a literal "%" appended. The value is not scaled, so
                // 12.5 prints as "12.5%".
                printer.PrintText(Convert.ToString(productPrint.ProfitLossRate)+"%", "*", contentBoundary, fontSize, Align.CenterTop);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(productPrint.ProfitRate)+"%", "*", contentBoundary, fontSize, Align.CenterTop);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(productPrint.TotalAssetPrice), "*", contentBoundary, fontSize, Align.CenterTop);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();// 横线（处理间隔）
            }

            // Until Start is called the rows are only laid out. Exceptions thrown while sending
            // the job become a failure that carries the exception message.
            try
            {
                printer.Start();
            }
            catch (Exception e)
            {
                return BizVo.Failure(e.Message);
            }
            return BizVo.Success();
        }

        /// <summary>
        /// Prints the profit statement on 80 mm paper. The configured printer is only checked for
        /// being complete; the actual printer name and copy count come from the printerName and
        /// printCount arguments.
        /// </summary>
        public BizVo PrintStatistics(string printerName, short printCount, ProfitStatisticsReportPrintVo reportPrintVo)
        {
            // This uses the same configuration gate as PrintProduct, so printing stops when no
            // printer or driver type has been configured, even though the configured name is not
            // used below.
            BizVo<PurchaserConfigPrinterVo> purchaserConfigPrinterVo = GBiz.PurchaserConfigService.GetPrinter();
            if (!purchaserConfigPrinterVo.Flag)
            {
                return BizVo.Failure(purchaserConfigPrinterVo.Code, purchaserConfigPrinterVo.Mistake);
            }
            PurchaserConfigPrinterVo printerVo = purchaserConfigPrinterVo.Data;
            if (string.IsNullOrWhiteSpace(printerVo.SmallPrinterName))
            {
                return BizVo.Failure("请在“设置”-“打印设置”中选择打印机。");
            }
            if (string.IsNullOrWhiteSpace(printerVo.PrinterDriver))
            {
                return BizVo.Failure("还未设置打印机类型，请设置打印机类型");
            }

            // Only the time range and shipper name are read from the print object here; the
            // figures are read later, row by row.
            string startTime = reportPrintVo.StartTime;
            string endTime = reportPrintVo.EndTime;
            string shipperName = reportPrintVo.ShipperName;
            string exportTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            AuthUserLite user = LocalSession.AuthUser;

            // 打印机名称
            var printer = PrinterFactory.GetPrinter(printerName, 0, 0, PaperWidth.W80);
            // Margins are fixed at 0 and the paper is fixed at W80 for this slip, unlike
            // PrintProduct, which reads both from configuration.
            printer.DefaultPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash; // 设置虚线样式
            // The copy count is applied for every driver type, unlike PrintProduct, which limits
            // it to the "SmallPrinter" driver.
            printer.PageCount = printCount;// 设置打印份数
            printer.IsAutoRefreshRowWidth = false; // 自动刷新行高
            var boundary = new Boundary(0);// 一部分的边界的宽度
            // The empty cells before and after the title share the remaining row width, which
            // places the title between them.
            printer.PrintText("", "*", boundary, Align.LeftTop); // 打印空格
            printer.PrintText(("利润统计表"), "auto", boundary, 14, Align.CenterTop);
            printer.PrintText("", "*", boundary, Align.RightTop);
            printer.NewRow(); //换行
            printer.PrintHorizontalBlank("26"); // 打印空行
            printer.NewRow(); // 换行
            printer.PrintHorizontalLineWidthPen(); // 打印横线
            printer.NewRow(); // 换行

            // Header block: four two-cell rows (issuing company, range, print time, currency
            // unit). Every label cell gets the same width string, which keeps the labels in one
            // column.
            int titleFontSize = 11;
            string width = "80";
            var contentBoundary = new Boundary(0, 4, 0, 4);
            // A horizontal line is drawn again right after the one above, so the header block is
            // drawn with its own top border.
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("制表单位", width, contentBoundary, titleFontSize, Align.CenterTop);
            printer.PrintVerticalLineWidthPen();
            // The company name comes from the logged-in user, as in PrintProduct.
            printer.PrintText(user.CompanyName, "*", contentBoundary, titleFontSize, Align.LeftTop);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("统计范围", width, contentBoundary, titleFontSize, Align.CenterTop);
            printer.PrintVerticalLineWidthPen();
            // The range is joined from the caller's raw strings, so whatever format they arrive in
            // is what gets printed.
            printer.PrintText((startTime + "至" + endTime), "*", contentBoundary, titleFontSize, Align.LeftTop);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("制表时间", width, contentBoundary, titleFontSize, Align.CenterTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(exportTime, "*", contentBoundary, titleFontSize, Align.LeftTop);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("货币单位", width, contentBoundary, titleFontSize, Align.CenterTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("元", "*", contentBoundary, titleFontSize, Align.LeftTop);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow(); // 换行
            printer.PrintHorizontalBlank("30"); // 打印空行
            printer.NewRow(); // 换行

            // Figures block: the label column is widened to fit the longer, indented labels, and
            // the value column takes the rest of the row.
            width = "160";
            contentBoundary = new Boundary(0, 4, 0, 4);
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            // The rows follow a statement layout: sales income, less purchase cost, plus cost of
            // remaining goods, then gross profit, and so on. Every figure is printed exactly as
            // supplied; no total is computed or checked here.
            printer.PrintText("商品出售收入", width, contentBoundary, titleFontSize, Align.LeftTop);
            printer.PrintVerticalLineWidthPen();
            // Values are right-aligned so that figures line up by their last digit.
            printer.PrintText(Convert.ToString(reportPrintVo.ExchangeSalePrice), "*", contentBoundary, titleFontSize, Align.RightTop);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            // The leading spaces in labels such as this one indent the adjustment lines under the
            // total they adjust. The amount of padding is part of the layout.
            printer.PrintText("      减：商品收购支出", width, contentBoundary, titleFontSize, Align.LeftTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(reportPrintVo.ExchangeCollectPrice), "*", contentBoundary, titleFontSize, Align.RightTop);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("      加：余货实际成本", width, contentBoundary, titleFontSize, Align.LeftTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(reportPrintVo.RemainActualCost), "*", contentBoundary, titleFontSize, Align.RightTop);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("商品购销毛利润", width, contentBoundary, titleFontSize, Align.LeftTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(reportPrintVo.GrossProfitPrice), "*", contentBoundary, titleFontSize, Align.RightTop);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("      减：库存其他费用", width, contentBoundary, titleFontSize, Align.LeftTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(reportPrintVo.StockOtherPrice), "*", contentBoundary, titleFontSize, Align.RightTop);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            // This item is indented more deeply, which places it under the deduction line above it
            // rather than making it a separate adjustment.
            printer.PrintText("            考勤工资", width, contentBoundary, titleFontSize, Align.LeftTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(reportPrintVo.AttendanceSalaryPrice), "*", contentBoundary, titleFontSize, Align.RightTop);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("营业利润", width, contentBoundary, titleFontSize, Align.LeftTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(reportPrintVo.BusinessProfitPrice), "*", contentBoundary, titleFontSize, Align.RightTop);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("      加：记账本收入", width, contentBoundary, titleFontSize, Align.LeftTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(reportPrintVo.ExpenseIncomePrice), "*", contentBoundary, titleFontSize, Align.RightTop);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("            日常收支收入", width, contentBoundary, titleFontSize, Align.LeftTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(reportPrintVo.TallyBookIncomePrice), "*", contentBoundary, titleFontSize, Align.RightTop);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("      减：记账本支出", width, contentBoundary, titleFontSize, Align.LeftTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(reportPrintVo.ExpenseOutcomePrice), "*", contentBoundary, titleFontSize, Align.RightTop);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("            日常收支支出", width, contentBoundary, titleFontSize, Align.LeftTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(reportPrintVo.TallyBookOutcomePrice), "*", contentBoundary, titleFontSize, Align.RightTop);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            // The net profit row ends the arithmetic part of the statement. The two rate rows
            // below it are indented and carry a "%" suffix.
            printer.PrintText("净利润", width, contentBoundary, titleFontSize, Align.LeftTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(reportPrintVo.RetainedProfitPrice), "*", contentBoundary, titleFontSize, Align.RightTop);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("      商品利润率", width, contentBoundary, titleFontSize, Align.LeftTop);
            printer.PrintVerticalLineWidthPen();
            // The rate is appended with "%" and not rescaled, as in the product table.
            printer.PrintText((Convert.ToString(reportPrintVo.ProductProfitRate) + "%"), "*", contentBoundary, titleFontSize, Align.RightTop);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("      投资回报率", width, contentBoundary, titleFontSize, Align.LeftTop);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText((Convert.ToString(reportPrintVo.InvestmentRate) + "%"), "*", contentBoundary, titleFontSize, Align.RightTop);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            // Two NewRow calls plus a blank row leave extra space between the table and the footer
            // note.
            printer.NewRow(); // 换行
            printer.NewRow(); // 换行
            printer.PrintHorizontalBlank("30"); // 打印空行
            printer.NewRow(); // 换行

            // The footer goes back to a zero boundary and a smaller font for the note, then 11
            // points for the last line.
            boundary = new Boundary(0);// 一部分的边界的宽度
            printer.PrintText("注：基于经营数据生成，仅供参考，不构成投资建议！", "*", boundary, 8, Align.CenterTop);
            printer.NewRow();
            printer.PrintHorizontalBlank("30"); // 打印空行
            printer.NewRow();
            printer.PrintText("易农无忧 WWW.FARMDESK.EXAMPLE", "*", boundary, 11, Align.CenterTop);
            printer.NewRow();

            // All layout above only queues output. The job is sent here, and any exception from
            // sending is returned as a failure message instead of being thrown.
            try
            {
                printer.Start();
            }
            catch (Exception e)
            {
                return BizVo.Failure(e.Message);
            }
            return BizVo.Success();
        }


    }
}
