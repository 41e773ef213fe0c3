/*
 * Wraps the payment-record HTTP client for the UI layer: a paged list, one record's detail, add,
 * edit, single and batch delete, and printing a receipt. Each remote method calls the injected
 * TallyPayerHttpService and runs the same checks in order: no response, failed transport status,
 * missing body, then a server code other than 1000. It returns the first failure as a BizVo, or
 * copies the response objects field by field into TallyPayerVo. Add also stores the chosen account
 * through GBiz.DataConfigService once the server accepts it. Print reads printer settings from
 * GBiz.PurchaserConfigService and the logged-in user from LocalSession, lays out a bordered
 * receipt row by row, then starts the printer.
 */
using System;
using System.Collections.Generic;
using SeldaTro.Model.Lite;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.Framework.Stamp;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Remote;
using Valnetia.SDK.Remote;

namespace SeldaTro.Service
{
    /// <summary>
    /// Its only state is the injected HTTP client, so calls share nothing else between them.
    /// </summary>
    [InjectService]
    public class TallyPayerService
    {
        #region 注入
        /// <summary>
        /// Set by the injection framework. Every method except Print dereferences it without a null
        /// check, so the service has to be built through injection before use.
        /// </summary>
        [InjectProperty]
        public TallyPayerHttpService TallyPayerHttpService { get; set; }

        #endregion

        #region 查询
        /// <summary>
        /// 根据页数查询
        /// </summary>
        //endTime 结束时间
        //startTime 开始时间
        //keyword 关键字
        //accountIds 账户id
        public BizVo<List<TallyPayerVo>> GetAllByPage(string startTime, string endTime, string accountIds, string keyword, int pageIndex = 1, int pageSize = 30)
        {
            // Filters and paging go straight through to the remote list call. pageIndex defaults
            // to 1 and pageSize to 30.
            RemoteResponse<HttpRemote<List<TallyPayerRespRO>>> response = TallyPayerHttpService.List(startTime, endTime, accountIds, keyword, pageIndex, pageSize);
            // A null response is reported as a network problem with code 1500, separate from the
            // server-side errors below.
            if (response == null)
            {
                return BizVo.Failure<List<TallyPayerVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            // The call returned but the remote state is not Successed. This is reported with a
            // generic message and no code.
            if (response.StatusCode != RemoteState.Successed)
            {
                return BizVo.Failure<List<TallyPayerVo>>("服务器发生错了");
            }

            HttpRemote<List<TallyPayerRespRO>> respRO = response.Body;
            // Even after a successful status the body can still be missing, so it is checked
            // before Code is read.
            if (respRO == null)
            {
                return BizVo.Failure<List<TallyPayerVo>>("服务器发生错了,原因：无效数据");
            }
            // 1000 is the only code accepted as success. Any other code is passed to the caller
            // unchanged, along with the server's Mistake text.
            if (respRO.Code != 1000)
            {
                return BizVo.Failure<List<TallyPayerVo>>(respRO.Code, respRO.Mistake);
            }

            // Null or empty Data still gives a success with an empty list, so callers can bind the
            // result without a null check.
            List<TallyPayerVo> list = new List<TallyPayerVo>();
            List<TallyPayerRespRO> roList = respRO.Data;
            if (roList != null && roList.Count > 0)
            {
                foreach (TallyPayerRespRO ro in roList)
                {
                    // Each response row becomes a new view object, kept in the order the server
                    // sent them.
                    TallyPayerVo vo = new TallyPayerVo
                    {
                        Serial = ro.Serial,
                        Id = ro.Id,
                        TraderId = ro.TraderId,
                        TraderName = ro.TraderName,
                        TraderPhone = ro.TraderPhone,
                        TraderTime = ro.TraderTime,
                        Money = ro.Money,
                        Remark = ro.Remark,
                        AccumulateMoney = ro.AccumulateMoney,
                        AccountId = ro.AccountId,
                        AccountName = ro.AccountName,
                        AddTime = ro.AddTime,
                        LastUpdateTime = ro.LastUpdateTime
                    };
                    list.Add(vo);
                }
            }
            return BizVo.Success<List<TallyPayerVo>>(list);
        }

        #endregion

        #region 增删改
        /// <summary>
        /// 添加
        /// </summary>
        public BizVo Add(TallyPayerVo tallyPayeeVo)
        {
            // Only TraderName is validated locally; phone, money and account go to the server as
            // they are. The argument itself must not be null, since its property is read here
            // first.
            if (string.IsNullOrWhiteSpace(tallyPayeeVo.TraderName))
            {
                return BizVo.Failure("客户名称不能为空");
            }

            // Only the editable fields are copied into the add request; no Id is sent.
            TallyPayerAddReqRO tallyPayerAddReqRO = new TallyPayerAddReqRO()
            {
                TraderName = tallyPayeeVo.TraderName,
                TraderPhone = tallyPayeeVo.TraderPhone,
                Remark = tallyPayeeVo.Remark,
                TraderTime = tallyPayeeVo.TraderTime,
                Money = tallyPayeeVo.Money,
                AccountId = tallyPayeeVo.AccountId
            };

            // Uses the same failure chain as GetAllByPage, but with non-generic BizVo results.
            RemoteResponse<HttpRemote> response = TallyPayerHttpService.Add(tallyPayerAddReqRO);
            if (response == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (response.StatusCode != RemoteState.Successed)
            {
                return BizVo.Failure("服务器发生错了");
            }

            HttpRemote respRO = response.Body;
            if (respRO == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            // Any code other than 1000 returns here, before the account is cached below. A
            // rejected add therefore leaves the remembered account unchanged.
            if (respRO.Code != 1000)
            {
                return BizVo.Failure(respRO.Code, respRO.Mistake);
            }

            //记录缓存(需要客户端记录下最后一次操作的账户，放到下次消费进账时自动带出来)
            GBiz.DataConfigService.SetTallyPayerAccountId(tallyPayeeVo.AccountId);

            return BizVo.Success();
        }

        /// <summary>
        /// 修改
        /// </summary>
        public BizVo Edit(TallyPayerVo tallyPayeeVo)
        {
            // Same blank-name rule as Add.
            if (string.IsNullOrWhiteSpace(tallyPayeeVo.TraderName))
            {
                return BizVo.Failure("客户名称不能为空");
            }

            // A null Id becomes 0 through GetValueOrDefault, so a view object without an Id is
            // still sent rather than rejected here.
            TallyPayerEditReqRO tallyPayerEditReqRO = new TallyPayerEditReqRO()
            {
                Id = tallyPayeeVo.Id.GetValueOrDefault(),
                TraderName = tallyPayeeVo.TraderName,
                TraderPhone = tallyPayeeVo.TraderPhone,
                Remark = tallyPayeeVo.Remark,
                TraderTime = tallyPayeeVo.TraderTime,
                Money = tallyPayeeVo.Money,
                AccountId = tallyPayeeVo.AccountId
            };

            // Unlike Add, a successful edit does not update the cached account.
            RemoteResponse<HttpRemote> response = TallyPayerHttpService.Edit(tallyPayerEditReqRO);
            if (response == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (response.StatusCode != RemoteState.Successed)
            {
                return BizVo.Failure("服务器发生错了");
            }

            HttpRemote respRO = response.Body;
            if (respRO == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (respRO.Code != 1000)
            {
                return BizVo.Failure(respRO.Code, respRO.Mistake);
            }
            return BizVo.Success();
        }

        /// <summary>
        /// 获取详情
        /// </summary>
        public BizVo<TallyPayerVo> GetDetail(string id)
        {
            // The string id is passed straight to the remote view call.
            RemoteResponse<HttpRemote<TallyPayerRespRO>> response = TallyPayerHttpService.View(id);
            if (response == null)
            {
                return BizVo.Failure<TallyPayerVo>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (response.StatusCode != RemoteState.Successed)
            {
                return BizVo.Failure<TallyPayerVo>("服务器发生错了");
            }

            HttpRemote<TallyPayerRespRO> respRO = response.Body;
            if (respRO == null)
            {
                return BizVo.Failure<TallyPayerVo>("服务器发生错了,原因：无效数据");
            }
            if (respRO.Code != 1000)
            {
                return BizVo.Failure<TallyPayerVo>(respRO.Code, respRO.Mistake);
            }
            // Detail also requires Data. A success code with no record counts as invalid data
            // here, whereas the list method treats missing Data as an empty result.
            if (respRO.Data == null)
            {
                return BizVo.Failure<TallyPayerVo>("服务器发生错了,原因：无效数据");
            }

            TallyPayerRespRO ro = respRO.Data;
            // Copies the returned record into a new view object.
            TallyPayerVo vo = new TallyPayerVo
            {
                Id = ro.Id,
                TraderId = ro.TraderId,
                TraderName = ro.TraderName,
                TraderPhone = ro.TraderPhone,
                TraderTime = ro.TraderTime,
                Money = ro.Money,
                AccumulateMoney = ro.AccumulateMoney,
                AccountId = ro.AccountId,
                AccountName = ro.AccountName,
                Remark = ro.Remark,
                AddTime = ro.AddTime,
                LastUpdateTime = ro.LastUpdateTime
            };

            return BizVo.Success<TallyPayerVo>(vo);
        }

        /// <summary>
        /// 删除
        /// </summary>
        public BizVo Remove(string id)
        {
            // Deletes one record by string id and applies the same check chain as the other calls.
            RemoteResponse<HttpRemote> response = TallyPayerHttpService.Del(id);
            if (response == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (response.StatusCode != RemoteState.Successed)
            {
                return BizVo.Failure("服务器发生错了");
            }

            HttpRemote respRO = response.Body;
            if (respRO == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (respRO.Code != 1000)
            {
                return BizVo.Failure(respRO.Code, respRO.Mistake);
            }
            return BizVo.Success();
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        public BizVo RemoveBatch(List<long> idList)
        {
            // idList is placed in the request as given; null or empty lists are not checked here.
            TallyDelBatchReqRO tallyDelBatchReqRO = new TallyDelBatchReqRO();
            tallyDelBatchReqRO.IdList = idList;

            RemoteResponse<HttpRemote> response = TallyPayerHttpService.DelBatch(tallyDelBatchReqRO);
            if (response == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (response.StatusCode != RemoteState.Successed)
            {
                return BizVo.Failure("服务器发生错了");
            }

            HttpRemote respRO = response.Body;
            if (respRO == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (respRO.Code != 1000)
            {
                return BizVo.Failure(respRO.Code, respRO.Mistake);
            }
            return BizVo.Success();
        }
        #endregion

        #region 打印
        /// <summary>
        /// 打印
        /// </summary>
        public BizVo Print(TallyPayerPrintVo tallyPayerPrintVo)
        {
            // Printer settings come from the purchaser config service. If that lookup fails, its
            // code and message are returned unchanged.
            BizVo<PurchaserConfigPrinterVo> configResult = GBiz.PurchaserConfigService.GetPrinter();
            if (!configResult.Flag)
            {
                return BizVo.Failure(configResult.Code, configResult.Mistake);
            }
            PurchaserConfigPrinterVo configVo = configResult.Data;

            // Both the receipt printer name and the driver type must be set before any layout is
            // built.
            if (string.IsNullOrWhiteSpace(configVo.SmallPrinterName))
            {
                return BizVo.Failure("请在“设置”-“打印设置”中选择打印机。");
            }

            if (string.IsNullOrWhiteSpace(configVo.PrinterDriver))
            {
                return BizVo.Failure("还未设置打印机类型，请设置打印机类型");
            }

            //小票打印机设置
            string PrinterName = configVo.SmallPrinterName;
            string PrinterType = configVo.PrinterDriver;
            // The stored page type is cast straight to PaperWidth when the printer is created,
            // with no range check.
            int PageType = configVo.SmallPageType;
            float LeftMargin = configVo.SmallLeftMargin.GetValueOrDefault();
            float TopMargin = configVo.SmallLeftMargin.GetValueOrDefault();

            Printer printer = PrinterFactory.GetPrinter(PrinterName, LeftMargin, TopMargin, (PaperWidth)PageType);
            printer.DefaultPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            printer.IsAutoRefreshRowWidth = false;//保持表格不变动大小
            // Only the "SmallPrinter" driver uses the configured copy count, cast to short; any
            // other driver prints one copy.
            if (PrinterType == "SmallPrinter")
            {
                //1联2联3联
                printer.PageCount = (short)configVo.SmallPrinterCount;
            }
            else
            {
                printer.PageCount = (short)1;
            }

            // The company block and the operator name are taken from the logged-in session user.
            AuthUserLite AuthUser = LocalSession.AuthUser;
            // w1 is the fixed label-column width and size is the font size for every table cell.
            // Value cells use "*" as their width instead.
            string w1 = "110";
            int size = 11;
            Boundary boundary = new Boundary(0);

            // Title line in 14 pt, centered, followed by a blank gap of "30".
            printer.PrintText("付款单", "*", boundary, 14, Align.Center);
            printer.NewRow();
            printer.PrintHorizontalBlank("30");
            printer.NewRow();

            //第一行数据
            Boundary boundary1 = new Boundary(0, 4, 0, 4);
            //第一些表格数据
            printer.PrintHorizontalLineWidthPen();
            // Each table row follows the same steps: NewRow, vertical line, label cell, vertical
            // line, value cell, vertical line, then NewRow and a horizontal line. That closing
            // horizontal line also forms the top border of the next row.
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("客户姓名", w1, boundary1, size, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(tallyPayerPrintVo.TraderName, "*", boundary1, size, Align.Left);
            printer.PrintVerticalLineWidthPen();

            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("客户电话", w1, boundary1, size, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(tallyPayerPrintVo.TraderPhone, "*", boundary1, size, Align.Left);
            printer.PrintVerticalLineWidthPen();

            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("付款方式", w1, boundary1, size, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(tallyPayerPrintVo.AccountName, "*", boundary1, size, Align.Left);
            printer.PrintVerticalLineWidthPen();

            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("付款金额", w1, boundary1, size, Align.Center);
            printer.PrintVerticalLineWidthPen();
            // Money is converted with Convert.ToString, so its text follows the current culture's
            // number format.
            printer.PrintText(Convert.ToString(tallyPayerPrintVo.Money), "*", boundary1, size, Align.Left);
            printer.PrintVerticalLineWidthPen();

            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("付款时间", w1, boundary1, size, Align.Center);
            printer.PrintVerticalLineWidthPen();
            // TraderTime is printed as year-month-day with 24-hour time to the second.
            printer.PrintText(Convert.ToString(tallyPayerPrintVo.TraderTime.ToString("yyyy-MM-dd HH:mm:ss")), "*", boundary1, size, Align.Left);
            printer.PrintVerticalLineWidthPen();

            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("备注说明", w1, boundary1, size, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(tallyPayerPrintVo.Remark), "*", boundary1, size, Align.Left);
            printer.PrintVerticalLineWidthPen();

            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalBlank("30");
            printer.NewRow();

            //商家表格
            Boundary boundary2 = new Boundary(0, 4, 0, 4);
            //一些文字
            if (configVo.SmallPrintContactChecked || configVo.SmallPrintPhoneChecked || configVo.SmallPrintAddressChecked)
            {
                // The company-name row prints whenever any of the three contact options is on, so
                // the optional rows below always sit under it.
                printer.PrintHorizontalLineWidthPen();
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("公司名称", w1, boundary2, size, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(AuthUser.CompanyName, "*", boundary2, size, Align.Left);
                printer.PrintVerticalLineWidthPen();

                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }

            //是否显示联系人
            if (configVo.SmallPrintContactChecked)
            {
                // Each optional row starts with NewRow because the previous block ended on a
                // horizontal line. The rows always come in the order operator, address, phone.
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("操作人员", w1, boundary2, size, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(AuthUser.WorkerName, "*", boundary2, size, Align.Left);
                printer.PrintVerticalLineWidthPen();

                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }

            //显示地址
            if (configVo.SmallPrintAddressChecked)
            {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("公司地址", w1, boundary2, size, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(AuthUser.CompanyFullAddress, "*", boundary2, size, Align.Left);
                printer.PrintVerticalLineWidthPen();

                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }

            //是否显示手机号
            if (configVo.SmallPrintPhoneChecked)
            {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("联系电话", w1, boundary2, size, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(AuthUser.CompanyContactPhone, "*", boundary2, size, Align.Left);
                printer.PrintVerticalLineWidthPen();

                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }

            printer.NewRow();
            printer.PrintHorizontalBlank("30");
            printer.NewRow();

            //最后一行数据
            Boundary boundary3 = new Boundary(0, 10, 0, 10);

            // The signature row uses Boundary(0, 10, 0, 10) instead of (0, 4, 0, 4). Its value is
            // a single space, which leaves an empty bordered cell.
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("付款人(签字)", w1, boundary3, size, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(" ", "*", boundary3, size, Align.Left);
            printer.PrintVerticalLineWidthPen();

            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalBlank("30");

            Boundary boundary4 = new Boundary(0);
            printer.NewRow();
            // Footer line in 11 pt, centered, below the table.
            printer.PrintText("易农无忧 WWW.FARMSHOP.EXAMPLE", "*", boundary4, 11, Align.Center);
            printer.NewRow();
            try
            {

                // Only Start is guarded: an exception while printing becomes a failure carrying
                // its message, while exceptions from the layout calls above reach the caller.
                printer.Start();
            }
            catch (Exception e)
            {
                return BizVo.Failure(e.Message);
            }
            return BizVo.Success();
        }
        #endregion  
    }
}
