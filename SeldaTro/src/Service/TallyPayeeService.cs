/*
 * Wraps the remote calls for payee tally records (paged list, detail, add, edit, delete, batch
 * delete) as BizVo results, and prints a bordered receipt for one record. Each remote method
 * checks the response in the same order: a null response gives failure code 1500, a non-200 HTTP
 * status gives a generic server failure, a null body gives an invalid-data failure, and a body
 * code other than 1000 passes the server's code and message back. Response objects are copied
 * field by field into TallyPayeeVo, and request objects are built from TallyPayeeVo. Add also
 * stores the chosen account id through DataConfigService once the server accepts it. Print reads
 * the printer settings from PurchaserConfigService and the signed-in user from LocalSession, lays
 * the receipt out row by row, then starts the job.
 */
using SeldaTro.Model.Lite;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using SeldaTro.Model.Remote;
using System.Collections.Generic;
using System;
using Valnetia.Framework.Stamp;
using System.Drawing.Printing;

namespace SeldaTro.Service {
    /// <summary>
    /// 记账类收款逻辑处理
    /// </summary>
    [InjectService]
    public class TallyPayeeService {

        #region 注入服务
        /// <summary>
        /// 记账类收款HTTP服务
        /// </summary>
        [InjectProperty]
        public TallyPayeeHttpService TallyPayeeHttpService { get; set; }
        #endregion

        #region 公开接口

        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="pageIndex">页号</param>
        /// <param name="pageSize">页大小</param>
        /// <returns></returns>
        public BizVo<List<TallyPayeeVo>> GetAllByPage(string startTime, string endTime, string accountIds, string keyword, int pageIndex = 1, int pageSize = 30) {
            // The filters and paging values go to the HTTP service unchanged; when the caller
            // omits them, the page is 1 and the page size is 30.
            RemoteResponse<HttpRemote<List<TallyPayeeRespRO>>> remoteResponse = TallyPayeeHttpService.List(startTime, endTime, accountIds, keyword, pageIndex, pageSize);
            // A null response is treated as a network problem and returned with the explicit code
            // 1500, so callers can tell it apart from server-side failures.
            if (null == remoteResponse) {
                return BizVo.Failure<List<TallyPayeeVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            // Only status 200 passes; any other status, such as 404 or 500, returns a failure
            // without a code argument.
            if (200 != remoteResponse.StatusCode) {
                return BizVo.Failure<List<TallyPayeeVo>>("服务器发生错了");
            }
            HttpRemote<List<TallyPayeeRespRO>> Body = remoteResponse.Body;
            // A 200 response can still have no body, and that is reported as invalid data rather
            // than as success.
            if (null == Body) {
                return BizVo.Failure<List<TallyPayeeVo>>("服务器发生错了,原因：无效数据");
            }
            // 1000 is the body-level success code; any other code is returned together with the
            // server's Mistake text, so the caller sees the server's own reason.
            if (1000 != Body.Code) {
                return BizVo.Failure<List<TallyPayeeVo>>(Body.Code, Body.Mistake);
            }
            // The list starts empty, so a successful call whose Data is null or empty still
            // returns Success with zero items rather than a failure.
            List<TallyPayeeVo> TallyPayeeVoList = new List<TallyPayeeVo>();
            List<TallyPayeeRespRO> TallyPayeeRespROList = Body.Data;
            if (null != TallyPayeeRespROList && TallyPayeeRespROList.Count > 0) {
                foreach (TallyPayeeRespRO tallyPayeeRespRO in TallyPayeeRespROList) {
                    // Each response record becomes a new view object, so the returned list does
                    // not share instances with the remote body.
                    TallyPayeeVo TallyPayeeVo = new TallyPayeeVo();
                    TallyPayeeVo.Serial = tallyPayeeRespRO.Serial;
                    TallyPayeeVo.Id = tallyPayeeRespRO.Id;
                    TallyPayeeVo.TraderId = tallyPayeeRespRO.TraderId;
                    TallyPayeeVo.TraderName = tallyPayeeRespRO.TraderName;
                    TallyPayeeVo.TraderPhone = tallyPayeeRespRO.TraderPhone;
                    TallyPayeeVo.TraderTime = tallyPayeeRespRO.TraderTime;
                    TallyPayeeVo.Money = tallyPayeeRespRO.Money;
                    TallyPayeeVo.AccumulateMoney = tallyPayeeRespRO.AccumulateMoney;
                    TallyPayeeVo.AccountId = tallyPayeeRespRO.AccountId;
                    TallyPayeeVo.AccountName = tallyPayeeRespRO.AccountName;
                    TallyPayeeVo.Remark = tallyPayeeRespRO.Remark;
                    TallyPayeeVo.AddTime = tallyPayeeRespRO.AddTime;
                    TallyPayeeVo.LastUpdateTime = tallyPayeeRespRO.LastUpdateTime;
                    TallyPayeeVoList.Add(TallyPayeeVo);
                }
            }
            return BizVo.Success(TallyPayeeVoList);
        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="tallyPayeeVo"></param>
        /// <returns></returns>
        public BizVo Add(TallyPayeeVo tallyPayeeVo) {
            // A null, empty or whitespace-only trader name is rejected before any request is
            // built, so no remote call is made; the other fields are not checked here.
            if (string.IsNullOrWhiteSpace(tallyPayeeVo.TraderName)) {
                return BizVo.Failure("客户名称不能为空");
            }
            // Only the editable fields are sent; Id, TraderId, AccountName and the totals are left
            // out of the add request.
            TallyPayeeAddReqRO tallyPayeeAddReqRO = new TallyPayeeAddReqRO();
            tallyPayeeAddReqRO.TraderName = tallyPayeeVo.TraderName;
            tallyPayeeAddReqRO.TraderPhone = tallyPayeeVo.TraderPhone;
            tallyPayeeAddReqRO.Remark = tallyPayeeVo.Remark;
            tallyPayeeAddReqRO.TraderTime = tallyPayeeVo.TraderTime;
            tallyPayeeAddReqRO.Money = tallyPayeeVo.Money;
            tallyPayeeAddReqRO.AccountId = tallyPayeeVo.AccountId;
            RemoteResponse<HttpRemote> remoteResponse = TallyPayeeHttpService.Add(tallyPayeeAddReqRO);
            if (null == remoteResponse) {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (200 != remoteResponse.StatusCode) {
                return BizVo.Failure("服务器发生错了");
            }
            HttpRemote Body = remoteResponse.Body;
            if (null == Body) {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (1000 != Body.Code) {
                return BizVo.Failure(Body.Code, Body.Mistake);
            }
            // The account id is stored only after every response check has passed, so a rejected
            // or failed add leaves the stored value unchanged.
            GBiz.DataConfigService.SetTallyPayeeAccountId(tallyPayeeVo.AccountId);
            return BizVo.Success();
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="tallyPayeeVo"></param>
        /// <returns></returns>
        public BizVo Edit(TallyPayeeVo tallyPayeeVo) {
            // The same trader name rule as Add applies, and it is checked before anything is sent.
            if (string.IsNullOrWhiteSpace(tallyPayeeVo.TraderName)) {
                return BizVo.Failure("客户名称不能为空");
            }
            TallyPayeeEditReqRO tallyPayeeEditReqRO = new TallyPayeeEditReqRO();
            // Id is nullable on the view object; a missing Id becomes 0 through GetValueOrDefault,
            // and the request is still sent with that value.
            tallyPayeeEditReqRO.Id = tallyPayeeVo.Id.GetValueOrDefault();
            tallyPayeeEditReqRO.TraderName = tallyPayeeVo.TraderName;
            tallyPayeeEditReqRO.TraderPhone = tallyPayeeVo.TraderPhone;
            tallyPayeeEditReqRO.Remark = tallyPayeeVo.Remark;
            tallyPayeeEditReqRO.TraderTime = tallyPayeeVo.TraderTime;
            tallyPayeeEditReqRO.Money = tallyPayeeVo.Money;
            tallyPayeeEditReqRO.AccountId = tallyPayeeVo.AccountId;
            // Unlike Add, a successful edit does not update the stored account id.
            RemoteResponse<HttpRemote> remoteResponse = TallyPayeeHttpService.Edit(tallyPayeeEditReqRO);
            if (null == remoteResponse) {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (200 != remoteResponse.StatusCode) {
                return BizVo.Failure("服务器发生错了");
            }
            HttpRemote Body = remoteResponse.Body;
            if (null == Body) {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (1000 != Body.Code) {
                return BizVo.Failure(Body.Code, Body.Mistake);
            }
            return BizVo.Success();
        }

        /// <summary>
        /// 查看
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public BizVo<TallyPayeeVo> GetDetail(string id) {
            // The id is passed as a string straight to View; any parsing or validation of it
            // happens outside this method.
            RemoteResponse<HttpRemote<TallyPayeeRespRO>> remoteResponse = TallyPayeeHttpService.View(id);
            if (null == remoteResponse) {
                return BizVo.Failure<TallyPayeeVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (200 != remoteResponse.StatusCode) {
                return BizVo.Failure<TallyPayeeVo>("服务器发生错了");
            }
            HttpRemote<TallyPayeeRespRO> Body = remoteResponse.Body;
            if (null == Body) {
                return BizVo.Failure<TallyPayeeVo>("服务器发生错了,原因：无效数据");
            }
            if (1000 != Body.Code) {
                return BizVo.Failure<TallyPayeeVo>(Body.Code, Body.Mistake);
            }
            // A detail call needs a record, so a successful body code with null Data is still
            // reported as invalid data.
            if (null == Body.Data) {
                return BizVo.Failure<TallyPayeeVo>("服务器发生错了,原因：无效数据");
            }
            TallyPayeeRespRO tallyPayeeRespRO = Body.Data;
            // Copies the same response fields as the list mapping, apart from Serial.
            TallyPayeeVo TallyPayeeVo = new TallyPayeeVo {
                Id = tallyPayeeRespRO.Id,
                TraderId = tallyPayeeRespRO.TraderId,
                TraderName = tallyPayeeRespRO.TraderName,
                TraderPhone = tallyPayeeRespRO.TraderPhone,
                TraderTime = tallyPayeeRespRO.TraderTime,
                Money = tallyPayeeRespRO.Money,
                AccumulateMoney = tallyPayeeRespRO.AccumulateMoney,
                AccountId = tallyPayeeRespRO.AccountId,
                AccountName = tallyPayeeRespRO.AccountName,
                Remark = tallyPayeeRespRO.Remark,
                AddTime = tallyPayeeRespRO.AddTime,
                LastUpdateTime = tallyPayeeRespRO.LastUpdateTime
            };
            return BizVo.Success<TallyPayeeVo>(TallyPayeeVo);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id">编号</param>
        /// <returns>返回值</returns>
        public BizVo Remove(string id) {
            // Deletion by a single string id uses the same four-step response check as the other
            // calls and returns no data.
            RemoteResponse<HttpRemote> remoteResponse = TallyPayeeHttpService.Del(id);
            if (null == remoteResponse) {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (200 != remoteResponse.StatusCode) {
                return BizVo.Failure("服务器发生错了");
            }
            HttpRemote Body = remoteResponse.Body;
            if (null == Body) {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (1000 != Body.Code) {
                return BizVo.Failure(Body.Code, Body.Mistake);
            }
            return BizVo.Success();
        }
        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="idList">编号列表</param>
        /// <returns>返回值</returns>
        public BizVo RemoveBatch(List<long> idList) {
            // The id list is wrapped as given; it is not checked for null or emptiness here, so an
            // empty list still produces a remote call.
            TallyDelBatchReqRO tallyDelBatchReqRO = new TallyDelBatchReqRO();
            tallyDelBatchReqRO.IdList = idList;
            RemoteResponse<HttpRemote> remoteResponse = TallyPayeeHttpService.DelBatch(tallyDelBatchReqRO);
            if (null == remoteResponse) {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (200 != remoteResponse.StatusCode) {
                return BizVo.Failure("服务器发生错了");
            }
            HttpRemote Body = remoteResponse.Body;
            if (null == Body) {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (1000 != Body.Code) {
                return BizVo.Failure(Body.Code, Body.Mistake);
            }
            return BizVo.Success();
        }

        /// <summary>
        /// 打印记账类收款单
        /// </summary>
        /// <param name="tallyPayeePrintVo"></param>
        /// <returns></returns>
        public BizVo Print(TallyPayeePrintVo tallyPayeePrintVo) {
            // Printing stops at once if the printer settings cannot be loaded, and the settings
            // service's code and message are passed through.
            BizVo<PurchaserConfigPrinterVo> printerBizVo = GBiz.PurchaserConfigService.GetPrinter();
            if (!printerBizVo.Flag) {
                return BizVo.Failure(printerBizVo.Code, printerBizVo.Mistake);
            }
            PurchaserConfigPrinterVo PrinterVo = printerBizVo.Data;
            // Both a printer name and a driver type must be set before a printer object is
            // created; otherwise a user-facing message explains which one is missing.
            if (string.IsNullOrWhiteSpace(PrinterVo.SmallPrinterName)) {
                return BizVo.Failure("请在“设置”-“打印设置”中选择打印机。");
            }
            if (string.IsNullOrWhiteSpace(PrinterVo.PrinterDriver)) {
                return BizVo.Failure("还未设置打印机类型，请设置打印机类型");
            }
            string PrinterName = PrinterVo.SmallPrinterName;
            string PrinterDriver = PrinterVo.PrinterDriver;
            // SmallPageType is stored as an int and cast to the PaperWidth enum when the printer
            // is created.
            int PageSetup = PrinterVo.SmallPageType;
            // Unset margins fall back to 0 through GetValueOrDefault.
            float LeftMargin = PrinterVo.SmallLeftMargin.GetValueOrDefault();
            float TopMargin = PrinterVo.SmallLeftMargin.GetValueOrDefault();
            Printer printer = PrinterFactory.GetPrinter(PrinterName, LeftMargin, TopMargin, ((PaperWidth)PageSetup));
            printer.DefaultPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            printer.IsAutoRefreshRowWidth = false;
            // Only the "SmallPrinter" driver uses the configured copy count; every other driver
            // prints one copy. For example, a count of 3 with driver "SmallPrinter" gives
            // PageCount 3.
            if (PrinterDriver == "SmallPrinter") {
                printer.PageCount = ((short)PrinterVo.SmallPrinterCount);
            } else {
                printer.PageCount = ((short)1);
            }

            // The signed-in user supplies the company name, worker name, address and phone for the
            // optional company block further down.
            AuthUserLite authUserLite = LocalSession.AuthUser;
            // 其他
            string LabelFont = "110";
            int LabelFontSize = 11;
            // 标题
            Boundary boundaryTitle = new Boundary(0f);
            // The title is centred at size 14 with no inset, then NewRow moves to the next line.
            printer.PrintText("收款单", "*", boundaryTitle, 14, Align.Middle);
            printer.NewRow();

            // A horizontal blank with NewRow separates the sections: title, customer details,
            // company information, signature and footer.
            printer.PrintHorizontalBlank("30");
            printer.NewRow();
            // 客户明细
            // 间距
            Boundary boundaryInset = new Boundary(0f, 4, 0, 4);
            // 上边框
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            // The left border of the first row is drawn after NewRow, so it starts on the row
            // below the top line.
            printer.PrintVerticalLineWidthPen();
            // 开头
            printer.PrintText("客户姓名", LabelFont, boundaryInset, LabelFontSize, Align.Middle);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(tallyPayeePrintVo.TraderName, "*", boundaryInset, LabelFontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            // 开头
            printer.PrintText("客户电话", LabelFont, boundaryInset, LabelFontSize, Align.Middle);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(tallyPayeePrintVo.TraderPhone, "*", boundaryInset, LabelFontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            // 开头
            printer.PrintText("收款方式", LabelFont, boundaryInset, LabelFontSize, Align.Middle);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(tallyPayeePrintVo.AccountName, "*", boundaryInset, LabelFontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            // 开头
            printer.PrintText("收款金额", LabelFont, boundaryInset, LabelFontSize, Align.Middle);
            printer.PrintVerticalLineWidthPen();
            // Money is turned into text with Convert.ToString, so its format follows the default
            // conversion and is not fixed here.
            printer.PrintText(Convert.ToString(tallyPayeePrintVo.Money), "*", boundaryInset, LabelFontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            // 开头
            printer.PrintText("收款时间", LabelFont, boundaryInset, LabelFontSize, Align.Middle);
            printer.PrintVerticalLineWidthPen();
            // The time is printed as year-month-day then 24-hour time with seconds, so an
            // afternoon time shows an hour between 13 and 23.
            printer.PrintText(Convert.ToString(tallyPayeePrintVo.TraderTime.ToString("yyyy-MM-dd HH:mm:ss")), "*", boundaryInset, LabelFontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            // 开头
            printer.PrintText("备注说明", LabelFont, boundaryInset, LabelFontSize, Align.Middle);
            printer.PrintVerticalLineWidthPen();
            // Remark is the last customer row; the horizontal line drawn after it closes the
            // table.
            printer.PrintText(Convert.ToString(tallyPayeePrintVo.Remark), "*", boundaryInset, LabelFontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();

            // This gap is printed whether or not the company block below appears.
            printer.PrintHorizontalBlank("30");
            printer.NewRow();
            // 公司信息
            // 间距
            Boundary boundarycompanyInfoInset = new Boundary(0f, 4, 0, 4);
            // The company name row appears when at least one of the contact, phone or address
            // options is set; it opens the block with a top line. With only the phone option set,
            // the block shows the company name row and then the phone row.
            if (PrinterVo.SmallPrintContactChecked || PrinterVo.SmallPrintPhoneChecked || PrinterVo.SmallPrintAddressChecked) {
                printer.PrintHorizontalLineWidthPen();
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                // 开头
                printer.PrintText("公司名称", LabelFont, boundarycompanyInfoInset, LabelFontSize, Align.Middle);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(authUserLite.CompanyName, "*", boundarycompanyInfoInset, LabelFontSize, Align.Left);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }
            // Each optional row starts with NewRow because the previous row ended on a horizontal
            // line, so the rows stack under one shared border.
            if (PrinterVo.SmallPrintContactChecked) {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("操作人员", LabelFont, boundarycompanyInfoInset, LabelFontSize, Align.Middle);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(authUserLite.WorkerName, "*", boundarycompanyInfoInset, LabelFontSize, Align.Left);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }
            // The optional rows print in the order contact, address, phone, whatever order the
            // conditions above are written in.
            if (PrinterVo.SmallPrintAddressChecked) {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("公司地址", LabelFont, boundarycompanyInfoInset, LabelFontSize, Align.Middle);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(authUserLite.CompanyFullAddress, "*", boundarycompanyInfoInset, LabelFontSize, Align.Left);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }
            if (PrinterVo.SmallPrintPhoneChecked) {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("联系电话", LabelFont, boundarycompanyInfoInset, LabelFontSize, Align.Middle);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(authUserLite.CompanyContactPhone, "*", boundarycompanyInfoInset, LabelFontSize, Align.Left);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }

            // When the company block was printed, this NewRow ends its last horizontal line; when
            // it was skipped, this NewRow follows the one after the earlier gap.
            printer.NewRow();
            printer.PrintHorizontalBlank("30");
            printer.NewRow();

            // 签字
            // 间距
            Boundary boundaryInsetSignature = new Boundary(0f, 10, 0, 10);
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            // 开头
            printer.PrintText("收款人(签字)", LabelFont, boundaryInsetSignature, LabelFontSize, Align.Middle);
            printer.PrintVerticalLineWidthPen();
            // The value cell holds a single space, so it prints with borders but no text, leaving
            // room for a handwritten signature.
            printer.PrintText(" ", "*", boundaryInsetSignature, LabelFontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();

            printer.PrintHorizontalBlank("30");
            printer.NewRow();
            // 底部
            Boundary boundaryBottom = new Boundary(0f);
            // The footer line is centred at size 11 with no inset, the same as the title boundary.
            printer.PrintText("易农无忧 WWW.SHOP.EXAMPLE", "*", boundaryBottom, 11, Align.Middle);
            printer.NewRow();

            // Start runs the job; any exception it throws is turned into a failure carrying the
            // exception message instead of propagating to the caller.
            try {
                printer.Start();
            } catch (Exception ex) {
                return BizVo.Failure(ex.Message);
            }
            return BizVo.Success();
        }
        #endregion
    }
}
