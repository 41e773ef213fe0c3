/*
 * Fetches, saves and prints an enterprise business card. Get and Save call
 * EnterpriseCardHttpService and turn each failure stage (null response, non-OK status, null body,
 * a business code other than 1000, and for Get a null payload) into a BizVo failure; Get maps a
 * successful DTO to EnterpriseCardVo. Print reads printer settings from
 * GBiz.PurchaserConfigService, lays out a bordered three-row table plus an optional QR image on a
 * printer from PrinterFactory, then starts the job. createEnterpriceCardPaintZone builds a
 * separate drawing zone placed to the right of a given printer's paper width and returns it
 * without printing.
 */
using SeldaTro.Model.Remote.RBO.MyApp;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using SeldaTro.Model.Vo.MyApp;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Framework.Stamp;
using Valnetia.SDK.Inject.Annotation;
using System;
using System.Collections.Generic;

namespace SeldaTro.Service
{
    /// <summary>
    /// 企业信息名片-service
    /// </summary>
    [InjectService]
    public class EnterpriseCardService
    {


        /// <summary>
        /// Filled by injection; Get and Save dereference it without a null check, so both need
        /// injection to have happened first.
        /// </summary>
        [InjectProperty]
        public EnterpriseCardHttpService EnterpriseCardHttpService { get; set; }


        /// <summary>
        /// 查询企业信息名片
        /// </summary>
        public BizVo<EnterpriseCardVo> Get()
        {

            var resp = EnterpriseCardHttpService.View();
            // A null response is reported as a network problem with code 1500; the other transport
            // failures use the overload without a code.
            if (resp == null)
            {
                return BizVo.Failure<EnterpriseCardVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (resp.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<EnterpriseCardVo>("服务器发生错了");
            }
            var httpRemote = resp.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<EnterpriseCardVo>("服务器发生错了,原因：无效数据");
            }
            // 1000 is the only code treated as success; any other code is passed through unchanged
            // with the server's Mistake text.
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<EnterpriseCardVo>(httpRemote.Code, httpRemote.Mistake);
            }
            // Get also rejects an empty payload, whereas Save accepts code 1000 alone since it
            // needs no data back.
            if(httpRemote.Data == null)
            {
                return BizVo.Failure<EnterpriseCardVo>("服务器发生错了,原因：无效数据");
            }
            var enterpriseCardDto = httpRemote.Data;
            return BizVo.Success(new EnterpriseCardVo()
            {
                Id = enterpriseCardDto.Id,
                Address = enterpriseCardDto.Address,
                CompanyName = enterpriseCardDto.CompanyName,
                PhoneNumber = enterpriseCardDto.PhoneNumber,
                QrCode =  enterpriseCardDto.QrCode,
                AddTime = enterpriseCardDto.AddTime,
                QrCodeUrl = enterpriseCardDto.QrCodeUrl,
                ConfigValue = enterpriseCardDto.ConfigValue
            });
        }

        /// <summary>
        /// 保存企业名片
        /// </summary>
        public BizVo Save(string qrCode, string companyName, string address, string phone,string configValue)
        {
            // Arguments are forwarded as given, with no validation, so null or blank values reach
            // the server unchanged.
            var enterpriseCardSaveReqRO = new EnterpriseCardSaveReqRO();
            enterpriseCardSaveReqRO.CompanyName = companyName;
            enterpriseCardSaveReqRO.QrCode = qrCode;
            enterpriseCardSaveReqRO.Address = address;
            enterpriseCardSaveReqRO.PhoneNumber = phone;
            enterpriseCardSaveReqRO.ConfigValue = configValue;
            var resp = EnterpriseCardHttpService.Save(enterpriseCardSaveReqRO);
            if (resp == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (resp.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var httpRemote = resp.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }
            return BizVo.Success();

        }

        /// <summary>
        /// 打印企业信息名片
        /// </summary>
        public BizVo Print(EnterpriseCardPrintVo enterpriseCardPrintVo) {
            // A failed configuration lookup is passed through with its own code and message.
            var getItemResp = GBiz.PurchaserConfigService.GetPrinter();
            if (!getItemResp.Flag)
            {
                return BizVo.Failure(getItemResp.Code, getItemResp.Mistake);
            }
            var conf = getItemResp.Data;
            // Both the printer name and the driver must be non-blank before any printer is
            // created.
            if (string.IsNullOrWhiteSpace(conf.SmallPrinterName))
            {
                return BizVo.Failure("请在“设置”-“打印设置”中选择打印机。");
            }
            if (string.IsNullOrWhiteSpace(conf.PrinterDriver))
            {
                return BizVo.Failure("还未设置打印机类型，请设置打印机类型");
            }
            var printName = conf.SmallPrinterName;
            var printDriver = conf.PrinterDriver;
            var paperType = conf.SmallPageType;
            // Unset margins become 0 rather than failing.
            var left = conf.SmallLeftMargin.GetValueOrDefault();
            var top = conf.SmallTopMargin.GetValueOrDefault();
            // SmallPageType is cast directly to PaperWidth, so the stored value must match that
            // enum.
            var printer = PrinterFactory.GetPrinter(printName, left, top, (PaperWidth)paperType);
            printer.DefaultPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            printer.IsAutoRefreshRowWidth = false;
            // Only the "SmallPrinter" driver uses the configured copy count, narrowed to short;
            // every other driver prints one copy.
            if (printDriver == "SmallPrinter")
            {
                printer.PageCount = (short)conf.SmallPrinterCount;
            }
            else
            {
                printer.PageCount = (short)1;
            }
            // All label cells share the column argument "110" and all value cells use "*", so the
            // three rows line up in one layout; fontSize 12 applies to every cell.
            var key = "110";
            var fontSize = 12;
            var margin = new Boundary(0, 4, 0, 4);

            // Each row follows the same order: new row, vertical line, label, vertical line,
            // value, vertical line, new row, horizontal line. The first horizontal line is the top
            // border and each later one closes one row and opens the next.
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("公司名称", key, margin, fontSize, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(enterpriseCardPrintVo.CompanyName, "*", margin, fontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();

            printer.PrintVerticalLineWidthPen();
            printer.PrintText("公司地址", key, margin, fontSize, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(enterpriseCardPrintVo.Address, "*", margin, fontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();

            printer.PrintVerticalLineWidthPen();
            printer.PrintText("联系电话", key, margin, fontSize, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(enterpriseCardPrintVo.PhoneNumber, "*", margin, fontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            // A blank spacer separates the table from the QR section.
            printer.PrintHorizontalBlank("30");
            printer.NewRow();
            var bt = enterpriseCardPrintVo.QrCode;

            // The QR block, boxed by its own rules, is printed only when QrCode is non-null.
            if (bt != null)
            {
                printer.PrintHorizontalLineWidthPen();
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintImage(bt, "*", "auto");

                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }
            // Only Start is guarded; its exception message becomes the failure text, while
            // exceptions during layout still propagate to the caller.
            try
            {
                printer.Start();
            }
            catch (Exception ex)
            {
                return BizVo.Failure(ex.Message);
            }
            return BizVo.Success();
        }

        /// <summary>
        /// 创建 小票上的 绘制轮廓
        /// </summary>
        public PaintZone createEnterpriceCardPaintZone(Printer printer, EnterpriseCardVo enterpriseCardDto)
        {
            // Unlike Print, this zone uses zero margins and font size 10, and each label sits on
            // its own row above its value.
            var margin = new Boundary(0, 0, 0, 0);
            var paintZone = new PaintZone();

            paintZone.Top = 20;
            // The zone starts 30 units past the printer's paper width, e.g. a width of 200 gives
            // Left 230, and it has a fixed width of 280.
            paintZone.Left = 30 + printer.PaperActualWidth;
            paintZone.PaperActualWidth = 280;
            var key = 10;

            paintZone.NewRow();
            paintZone.PrintText("公司名称：", "*", margin, key, Align.Left);
            paintZone.NewRow();
            paintZone.PrintText(enterpriseCardDto.CompanyName, "*", margin, key, Align.Left);

            paintZone.NewRow();
            paintZone.PrintText("联系电话：", "*", margin, key, Align.Left);
            paintZone.NewRow();
            paintZone.PrintText(enterpriseCardDto.PhoneNumber, "2*", margin, key, Align.Left);

            paintZone.NewRow();
            paintZone.PrintText("联系地址：", "2*", margin, key, Align.Left);
            paintZone.NewRow();
            paintZone.PrintText(enterpriseCardDto.Address, "2*", margin, key, Align.Left);

            paintZone.NewRow();
            paintZone.PrintHorizontalLineWidthPen();
            paintZone.NewRow();

            // The base64 QR is decoded at 120 by 120; when decoding yields null the image is
            // skipped and the zone is still returned.
            var img = BitmapUtils.Base64ToImage(enterpriseCardDto.QrCode, 120, 120);
            if (img != null)
            {
                paintZone.PrintImage(img);
            }

            return paintZone;
           

        }

    }
}
