/*
 * Turns replies from CommonHttpService into BizVo results, so callers get either mapped data or a
 * failure with a code and message. Each remote method follows the same chain. A null reply becomes
 * failure 1500, a non-200 status or empty body becomes a generic server failure, and a body code
 * other than 1000 returns the server's own code and Mistake text. Only then is Data copied into
 * view objects. Printer listing, the connectivity ping and the order settings never call
 * CommonHttpService; they use PrinterUtils, Ping and GBiz.PurchaserConfigService instead.
 * CommonHttpService is set by property injection, so it must be assigned before any remote method
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Net;
using System.Net.NetworkInformation;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Inject.Annotation;

namespace SeldaTro.Service
{
    [InjectService]
    public class CommonService
    {
        private readonly PrintDocument fPrintDocument = new PrintDocument();

        /// <summary>
        /// Set by the injector rather than a constructor; every remote method dereferences it
        /// without a null check.
        /// </summary>
        [InjectProperty]
        public CommonHttpService CommonHttpService { get; set; }

        /// <summary>
        /// 获得省份列表
        /// </summary>
        /// <returns></returns>
        public BizVo<List<RegionVo>> GetProvinceList()
        {
            var response = CommonHttpService.ProvinceList();
            // A null reply is treated as no network reply at all and reported with code 1500, not
            // as a server error.
            if (response == null)
            {
                return BizVo.Failure<List<RegionVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            // Any status other than 200 stops here with no code of its own, before the body is
            // read.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return BizVo.Failure<List<RegionVo>>("服务器发生错了");
            }

            var result = response.Body;
            if (result == null)
            {
                return BizVo.Failure<List<RegionVo>>("服务器发生错了,原因：无效数据");
            }

            // 1000 is the only body code accepted as success; any other code is passed back
            // unchanged with the server's Mistake text.
            if (result.Code != 1000)
            {
                return BizVo.Failure<List<RegionVo>>(result.Code, result.Mistake);
            }

            var vos = new List<RegionVo>();
            var obj = result.Data;
            // Missing or empty Data is not an error: the method still succeeds, with an empty
            // list.
            if (obj != null && obj.Count > 0)
            {
                foreach (var item in obj)
                {
                    var vo = new RegionVo();
                    // Nullable Id and Level become 0 when absent, so a region sent without a level
                    // reads as Level 0.
                    vo.Id = item.Id ?? 0;
                    vo.Name = item.Name;
                    vo.ShortName = item.ShortName;
                    vo.Code = item.Code;
                    vo.SuperCode = item.SuperCode;
                    vo.Level = item.Level ?? 0;
                    vos.Add(vo);
                }
            }

            return BizVo.Success(vos);
        }

        /// <summary>
        /// 基于省份查询城市列表
        /// </summary>
        /// <param name="provinceCode"></param>
        /// <returns></returns>
        public BizVo<List<RegionVo>> GetCityList(string provinceCode)
        {
            // provinceCode is forwarded as given; this method does no validation or trimming.
            var response = CommonHttpService.CityList(provinceCode);
            if (response == null)
            {
                return BizVo.Failure<List<RegionVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return BizVo.Failure<List<RegionVo>>("服务器发生错了");
            }

            var result = response.Body;
            if (result == null)
            {
                return BizVo.Failure<List<RegionVo>>("服务器发生错了,原因：无效数据");
            }

            if (result.Code != 1000)
            {
                return BizVo.Failure<List<RegionVo>>(result.Code, result.Mistake);
            }

            // Mapping is the same as in GetProvinceList, so a change to RegionVo fields must be
            // made in all three region methods.
            var vos = new List<RegionVo>();
            var obj = result.Data;
            if (obj != null && obj.Count > 0)
            {
                foreach (var item in obj)
                {
                    var vo = new RegionVo();
                    vo.Id = item.Id ?? 0;
                    vo.Name = item.Name;
                    vo.ShortName = item.ShortName;
                    vo.Code = item.Code;
                    vo.SuperCode = item.SuperCode;
                    vo.Level = item.Level ?? 0;
                    vos.Add(vo);
                }
            }

            return BizVo.Success(vos);
        }

        /// <summary>
        /// 基于城市查询区县列表
        /// </summary>
        /// <param name="cityCode"></param>
        /// <returns></returns>
        public BizVo<List<RegionVo>> GetCountyList(string cityCode)
        {
            // cityCode is forwarded as given, so an empty or unknown code yields whatever the
            // server replies.
            var response = CommonHttpService.CountyList(cityCode);
            if (response == null)
            {
                return BizVo.Failure<List<RegionVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return BizVo.Failure<List<RegionVo>>("服务器发生错了");
            }

            var result = response.Body;
            if (result == null)
            {
                return BizVo.Failure<List<RegionVo>>("服务器发生错了,原因：无效数据");
            }

            if (result.Code != 1000)
            {
                return BizVo.Failure<List<RegionVo>>(result.Code, result.Mistake);
            }

            var vos = new List<RegionVo>();
            var obj = result.Data;
            if (obj != null && obj.Count > 0)
            {
                foreach (var item in obj)
                {
                    var vo = new RegionVo();
                    vo.Id = item.Id ?? 0;
                    vo.Name = item.Name;
                    vo.ShortName = item.ShortName;
                    vo.Code = item.Code;
                    vo.SuperCode = item.SuperCode;
                    vo.Level = item.Level ?? 0;
                    vos.Add(vo);
                }
            }

            return BizVo.Success(vos);
        }

        /// <summary>
        /// 获得本地打印机列表
        /// </summary>
        /// <returns></returns>
        public BizVo<List<string>> GetPrinters()
        {
            var printers = new List<string>();
            try
            {
                // The names are gathered into a fresh list, so callers never hold the list
                // PrinterUtils returns.
                printers.AddRange(PrinterUtils.GetPrinterNameList());
            }
            catch (Exception)
            {
                // If listing fails, any names already collected are discarded and only the failure
                // message is returned.
                return BizVo.Failure<List<string>>("获得本地的打印列表出错了");
            }

            return BizVo.Success(printers);
        }

        public bool IsDisplayRemain()
        {
            // Returns the purchaser setting directly, with no BizVo wrapping and no network call
            // here.
            return GBiz.PurchaserConfigService.IsOpenOrderDisplayRemain();
        }

        /// <summary>
        /// 获得收购订单时的单量列表
        /// </summary>
        /// <param name="sTime"></param>
        /// <param name="eTime"></param>
        /// <returns></returns>
        public BizVo<List<double>> GetCollectSingleVolumeList(string sTime,string eTime)
        {
            // Passes 1 as the first argument. The sale variant passes 2 and GetSingleVolumeList
            // passes null; otherwise the three methods are the same.
            var response = CommonHttpService.ListSingleVolume(1,sTime,eTime);
            if (response == null)
            {
                return BizVo.Failure<List<double>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return BizVo.Failure<List<double>>("服务器发生错了");
            }

            var result = response.Body;
            if (result == null)
            {
                return BizVo.Failure<List<double>>("服务器发生错了,原因：无效数据");
            }

            if (result.Code != 1000)
            {
                return BizVo.Failure<List<double>>(result.Code, result.Mistake);
            }

            var vos = new List<double>();
            var obj = result.Data;
            if (obj != null && obj.Count > 0)
            {
                // Values are copied in server order; null or empty Data gives an empty successful
                // list.
                vos.AddRange(obj);
            }

            return BizVo.Success(vos);
        }
        /// <summary>
        /// 获得一批销售订单时的单量列表
        /// </summary>
        /// <param name="sTime"></param>
        /// <param name="eTime"></param>
        /// <returns></returns>
        public BizVo<List<double>> GetSaleSingleVolumeList(string sTime, string eTime)
        {
            // Same chain as GetCollectSingleVolumeList, differing only in the first argument, 2.
            var response = CommonHttpService.ListSingleVolume(2,sTime,eTime);
            if (response == null)
            {
                return BizVo.Failure<List<double>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return BizVo.Failure<List<double>>("服务器发生错了");
            }

            var result = response.Body;
            if (result == null)
            {
                return BizVo.Failure<List<double>>("服务器发生错了,原因：无效数据");
            }

            if (result.Code != 1000)
            {
                return BizVo.Failure<List<double>>(result.Code, result.Mistake);
            }

            var vos = new List<double>();
            var obj = result.Data;
            if (obj != null && obj.Count > 0)
            {
                vos.AddRange(obj);
            }

            return BizVo.Success(vos);
        }

        /// <summary>
        /// 获得一批订单时的单量列表
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public BizVo<List<double>> GetSingleVolumeList(string startTime, string endTime)
        {
            // A null first argument asks for volumes without the 1 or 2 filter the two methods
            // above send.
            var response = CommonHttpService.ListSingleVolume(null, startTime, endTime);
            if (response == null)
            {
                return BizVo.Failure<List<double>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return BizVo.Failure<List<double>>("服务器发生错了");
            }

            var result = response.Body;
            if (result == null)
            {
                return BizVo.Failure<List<double>>("服务器发生错了,原因：无效数据");
            }

            if (result.Code != 1000)
            {
                return BizVo.Failure<List<double>>(result.Code, result.Mistake);
            }

            var vos = new List<double>();
            var obj = result.Data;
            if (obj != null && obj.Count > 0)
            {
                vos.AddRange(obj);
            }

            return BizVo.Success(vos);
        }

        /// <summary>
        /// 尝试访问外网，若可以访问则返回true
        /// </summary>
        /// <returns></returns>
        public BizVo TryPing()
        {
            try
            {
                // One Ping instance is reused for every host tried.
                var ping = new Ping();
                var urls = new[] { "www.baidu.com", "www.qq.com" };
                // Hosts are tried in order and the first success returns at once. With a 2000 ms
                // timeout each, a fully failed check waits about 4 seconds plus name lookup.
                foreach (var url in urls)
                {
                    var reply = ping.Send(url,2000);
                    // A reply with any status other than Success moves on to the next host.
                    if (reply?.Status == IPStatus.Success)
                    {
                        return BizVo.Success();
                    }
                }
            }
            catch (Exception)
            {
            }

            // Reached when no host answered or an exception was thrown; both cases share code
            // 1500.
            return BizVo.Failure(1500, "网络连接不正确或是网络很卡");
        }

        public BizVo<OrderConfigVo> GetOrderConfig()
        {
            var vo = new OrderConfigVo();
            // The two settings are read separately; a failure in either leaves the matching
            // OrderConfigVo fields at their defaults.
            var payment = GBiz.PurchaserConfigService.GetClearingMode();
            var warning = GBiz.PurchaserConfigService.GetWarning();
            if (payment.Flag) vo.Payment = payment.Data;
            // Warning values are copied only when the lookup succeeded and returned data.
            if (warning.Flag)
            {
                var w1 = warning.Data;
                if (w1 != null)
                {
                    vo.AmountWarning = w1.AmountWarning;
                    vo.PriceWarning = w1.PriceWarning;
                    vo.VolumeWarning = w1.VolumeWarning;
                    vo.RemnantVolumeWarning = w1.RemnantVolumeWarning;
                }
            }

            // Always succeeds, even if both lookups failed, so callers cannot tell defaults from
            // configured values.
            return BizVo.Success(vo);
        }

        public BizVo CheckOrderPower()
        {
            // The result is pass or fail only; no data from the reply body is read.
            var response = CommonHttpService.CheckOrderPower();
            if (response == null)
            {
                return BizVo.Failure( 1500, "您的网络状态异常，请检查后重试！");
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return BizVo.Failure("服务器发生错了");
            }

            var result = response.Body;
            if (result == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            // A code other than 1000 is how a missing order permission reaches the caller, with
            // the server's code and message.
            if (result.Code != 1000)
            {
                return BizVo.Failure(result.Code, result.Mistake);
            }

            return BizVo.Success();
        }
        /// <summary>
        /// 采购商有效性校验(申请核对订单权限前的采购账号有效性校验（只校验，有效性同申请核对订单权限分开校验）)
        /// </summary>
        /// <returns></returns>
        public BizVo<CheckMemberVo> CheckMemberInfo()
        {
            var response = CommonHttpService.CheckMemberInfo();
            if (response == null)
            {
                return BizVo.Failure<CheckMemberVo>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return BizVo.Failure<CheckMemberVo>("服务器发生错了");
            }

            var result = response.Body;
            if (result == null)
            {
                return BizVo.Failure<CheckMemberVo>("服务器发生错了,原因：无效数据");
            }

            if (result.Code != 1000)
            {
                return BizVo.Failure<CheckMemberVo>(result.Code, result.Mistake);
            }
            // Data is read only after the code check, so a failed check never builds a
            // CheckMemberVo.
            var obj = result.Data;
            if (obj != null)
            {
                // Nullable counts and the type default to 0. The start and end times are copied as
                // they are, nulls included.
                var resultVo = new CheckMemberVo
                {
                    Exceed = obj.Exceed ?? 0,
                    MemberType = obj.MemberType ?? 0,
                    RemainDay = obj.RemainDay ?? 0,
                    EffectiveStartTime = obj.EffectiveStartTime,
                    EffectiveEndTime = obj.EffectiveEndTime
                };
                return BizVo.Success(resultVo);
            }
           
            // A success reply without Data still counts as success, but no CheckMemberVo is built.
            return BizVo.Success<CheckMemberVo>();
        }

        public BizVo<List<DocUrlVO>> GetDocUrlList(string docName)
        {

            // The document name goes in a request object rather than as a bare argument.
            DocUrlReqRO reqRO = new DocUrlReqRO();
            reqRO.DocName = docName;
            var response = CommonHttpService.DocUrlList(reqRO);
            // A 408 timeout is grouped with a missing reply as a network problem, code 1500,
            // instead of the generic server failure below.
            if (response == null||response.StatusCode==System.Net.HttpStatusCode.RequestTimeout)
            {
                return BizVo.Failure<List<DocUrlVO>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return BizVo.Failure<List<DocUrlVO>>("服务器发生错了");
            }

            var result = response.Body;
            if (result == null)
            {
                return BizVo.Failure<List<DocUrlVO>>("服务器发生错了,原因：无效数据");
            }

            if (result.Code != 1000)
            {
                return BizVo.Failure<List<DocUrlVO>>(result.Code, result.Mistake);
            }

            // Only the name and URL of each entry are kept; null or empty Data gives an empty
            // successful list.
            var vos = new List<DocUrlVO>();
            var obj = result.Data;
            if (obj != null && obj.Count > 0)
            {
                foreach (var item in obj)
                {
                    var vo = new DocUrlVO();
                    vo.DocName = item.DocName;
                    vo.DocUrl = item.DocUrl;
                    vos.Add(vo);
                }
            }

            return BizVo.Success(vos);
        }
    }
}
