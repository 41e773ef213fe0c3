/*
 * Lists print batches and their items from TrackPrintHttpService, submits a label template to the
 * server, and renders labels locally through TrackPrintPrintDocument. Remote calls check the reply
 * in the same order as the statistics service. A null response gives code 1500, and a non-OK
 * status or a null body gives a server failure. Any envelope Code other than 1000 is returned with
 * the server's Mistake text. StartPrint sends the template and a count and returns the server's
 * list of long values. Print fetches one item by ID and prints it with a template supplied by the
 * caller, and PrintTest prints a fixed sample without any server call.
 */
using System;
using System.Collections.Generic;
using Valnetia.SDK.Inject.Annotation;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Remote;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO.MyApp;
using SeldaTro.Model.Remote.RDTO;
using NLog;

namespace SeldaTro.Service
{
    /// <summary>
    /// Registered for injection; its only state is the injected HTTP service, so no data is kept
    /// between calls.
    /// </summary>
    [InjectService]
    public class TrackPrintService
    {
        /// <summary>
        /// Every remote method dereferences this directly, so a call made before injection throws
        /// NullReferenceException.
        /// </summary>
        [InjectProperty]
        public TrackPrintHttpService TrackPrintHttpService { get; set; }

        /// <summary>
        /// pageIndex and pageSize default to 1 and 30 and are forwarded to List unchanged, together
        /// with keyword and the time range; no bounds are checked here, so zero or negative values
        /// reach the server as they are.
        /// </summary>
        public BizVo<List<TrackPrintVo>> GetAllByPage(string startTime, string endTime, string keyword, int pageIndex = 1, int pageSize = 30)
        {
            RemoteResponse<HttpRemote<List<TrackPrintRespRO>>> response = this.TrackPrintHttpService.List(startTime, endTime, keyword, pageIndex, pageSize);
            if (response == null)
                return BizVo.Failure<List<TrackPrintVo>>(1500, "您的网络状态异常，请检查后重试！");

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return BizVo.Failure<List<TrackPrintVo>>("服务器发生错了");

            HttpRemote<List<TrackPrintRespRO>> result = response.Body;

            if (result == null)
                return BizVo.Failure<List<TrackPrintVo>>("服务器发生错了,原因：无效数据");

            if (result.Code != 1000)
                return BizVo.Failure<List<TrackPrintVo>>(result.Code, result.Mistake);

            // A null or empty Data still yields success; for example Data null returns Success
            // with an empty list rather than a failure.
            List<TrackPrintVo> TrackPrintVoList = new List<TrackPrintVo>();
            List<TrackPrintRespRO> datas = result.Data as List<TrackPrintRespRO>;
            if (datas != null && datas.Count > 0)
            {
                foreach (TrackPrintRespRO entity in datas)
                {
                    TrackPrintVo vo = new TrackPrintVo();
                    vo.Id = entity.Id;
                    vo.ProductBatchNumber = entity.ProductBatchNumber;
                    vo.ProductName = entity.ProductName;
                    vo.EnterpriseName = entity.EnterpriseName;
                    vo.PrintCount = entity.PrintCount;
                    vo.AddTime = entity.AddTime;
                    TrackPrintVoList.Add(vo);
                }
            }
            return BizVo.Success<List<TrackPrintVo>>(TrackPrintVoList);
        }


        /// <summary>
        /// 扫码标签纸
        /// </summary>
        /// <param name="trackTemplateVo"></param>
        /// <param name="printCount"></param>
        /// <returns></returns>
        public BizVo<List<long>> StartPrint(TrackTemplateVo trackTemplateVo, int printCount)
        {
            // trackTemplateVo must be non-null, since its fields are read straight away; every
            // field except Id is copied onto the request, and printCount is used only as
            // PrintCount.
            PrintTrackTemplateRDTO trackTemplateRDTO = new PrintTrackTemplateRDTO();
            trackTemplateRDTO.Name = trackTemplateVo.Name;
            trackTemplateRDTO.ProductName = trackTemplateVo.ProductName;
            trackTemplateRDTO.ProductProvinceCode = trackTemplateVo.ProductProvinceCode;
            trackTemplateRDTO.ProductProvinceName = trackTemplateVo.ProductProvinceName;
            trackTemplateRDTO.ProductCityCode = trackTemplateVo.ProductCityCode;
            trackTemplateRDTO.ProductCityName = trackTemplateVo.ProductCityName;
            trackTemplateRDTO.ProductDistrictCode = trackTemplateVo.ProductDistrictCode;
            trackTemplateRDTO.ProductDistrictName = trackTemplateVo.ProductDistrictName;
            trackTemplateRDTO.ListingDate = trackTemplateVo.ListingDate;
            trackTemplateRDTO.QualityExpiration = trackTemplateVo.QualityExpiration;
            trackTemplateRDTO.EnterpriseName = trackTemplateVo.EnterpriseName;
            trackTemplateRDTO.EnterpriseAddress = trackTemplateVo.EnterpriseAddress;
            trackTemplateRDTO.EnterpriseDescription = trackTemplateVo.EnterpriseDescription;
            trackTemplateRDTO.EnterpriseProvinceCode = trackTemplateVo.EnterpriseProvinceCode;
            trackTemplateRDTO.EnterpriseProvinceName = trackTemplateVo.EnterpriseProvinceName;
            trackTemplateRDTO.EnterpriseCityCode = trackTemplateVo.EnterpriseCityCode;
            trackTemplateRDTO.EnterpriseCityName = trackTemplateVo.EnterpriseCityName;
            trackTemplateRDTO.EnterpriseDistrictCode = trackTemplateVo.EnterpriseDistrictCode;
            trackTemplateRDTO.EnterpriseDistrictName = trackTemplateVo.EnterpriseDistrictName;
            trackTemplateRDTO.PrintCount = printCount;

            // TrackRouteList must be non-null, because foreach over null throws
            // NullReferenceException; an empty list sends an empty route list.
            List<TrackRouteVo> trackRouteVos = trackTemplateVo.TrackRouteList;
            List<PrintTrackRouteRDTO> trackRouteRDTOs = new List<PrintTrackRouteRDTO>();
            foreach (TrackRouteVo trackRouteVo in trackRouteVos)
            {
                PrintTrackRouteRDTO trackRouteRDTO = new PrintTrackRouteRDTO();
                trackRouteRDTO.DocName = trackRouteVo.DocName;
                trackRouteRDTO.TrackTime = trackRouteVo.TrackTime;
                // A null Sequence becomes the default value of its underlying type, so a route
                // entry without one is still sent rather than dropped.
                trackRouteRDTO.Sequence = trackRouteVo.Sequence.GetValueOrDefault();
                trackRouteRDTOs.Add(trackRouteRDTO);
            }
            trackTemplateRDTO.TrackRouteList = trackRouteRDTOs;

            // The request goes out only after the whole DTO, route list included, has been built.
            RemoteResponse<HttpRemote<List<long>>> response = this.TrackPrintHttpService.Print(trackTemplateRDTO);
            if (response == null)
                return BizVo.Failure<List<long>>(1500, "您的网络状态异常，请检查后重试！");

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return BizVo.Failure<List<long>>("服务器发生错了");

            HttpRemote<List<long>> result = response.Body;
            if (result == null)
                return BizVo.Failure<List<long>>("服务器发生错了,原因：无效数据");

            if (result.Code != 1000)
                return BizVo.Failure<List<long>>(result.Code, result.Mistake);

            // Data is returned as received with no null check, so a reply with Code 1000 and null
            // Data is still a success carrying null.
            return BizVo.Success<List<long>>(result.Data);
        }
        
        /// <summary>
        /// 测试打印
        /// </summary>
        /// <param name="printerName">打印机名称</param>
        /// <returns></returns>
        public BizVo PrintTest(string printerName)
        {
            // Builds a fixed sample template, item and print record in memory; no server call is
            // made, so the print job is the only external effect.
            TrackTemplateVo trackTemplateVo = new Model.Vo.TrackTemplateVo();
            trackTemplateVo.Id = 0;
            trackTemplateVo.Name = "测试打印模板";
            trackTemplateVo.ProductName = "测试商品";
            trackTemplateVo.ProductProvinceCode = "00000";
            trackTemplateVo.ProductProvinceName = "测试省";
            trackTemplateVo.ProductCityCode = "00000";
            trackTemplateVo.ProductCityName = "测试市";
            trackTemplateVo.ProductDistrictCode = "00000";
            trackTemplateVo.ProductDistrictName = "测试区";
            // Date fields take today's local date in yyyy-MM-dd form, so the sample label always
            // shows the day it was printed.
            trackTemplateVo.ListingDate = DateTime.Now.ToString("yyyy-MM-dd");
            trackTemplateVo.QualityExpiration = 1;
            trackTemplateVo.EnterpriseName = "测试打印科技有限公司";
            trackTemplateVo.EnterpriseAddress = "测试省测试市测试区";
            trackTemplateVo.EnterpriseDescription = "这是一个测试描述";
            trackTemplateVo.EnterpriseProvinceCode = "00000";
            trackTemplateVo.EnterpriseProvinceName = "测试省";
            trackTemplateVo.EnterpriseCityCode = "00000";
            trackTemplateVo.EnterpriseCityName = "测试市";
            trackTemplateVo.EnterpriseDistrictCode = "00000";
            trackTemplateVo.EnterpriseDistrictName = "测试区";

            TrackPrintItemVo trackPrintItemVo = new TrackPrintItemVo();
            trackPrintItemVo.Id = 0;
            trackPrintItemVo.ProductAddress = "商品打印测试地址";
            trackPrintItemVo.PrintCode = "00001";
            trackPrintItemVo.AntiFakeNumber = "23420110201123123";
            trackPrintItemVo.QualityExpiration = 1;
            trackPrintItemVo.AddTime = DateTime.Now.ToString("yyyy-MM-dd");

            TrackPrintVo trackPrintVo = new TrackPrintVo();
            trackPrintVo.Id = 0;
            trackPrintVo.ProductBatchNumber = "230102312310123";
            trackPrintVo.ProductName = "测试商品";
            trackPrintVo.EnterpriseName = "测试打印科技有限公司";
            trackPrintVo.PrintCount = 1;
            trackPrintVo.AddTime = DateTime.Now.ToString("yyyy-MM-dd");

            // The three inputs are set before Print is called; no exception from Print is caught,
            // and Success is returned only after Print returns.
            TrackPrintPrintDocument trackPrintPrintDocument = new TrackPrintPrintDocument(printerName);
            trackPrintPrintDocument.TrackTemplateVo = trackTemplateVo;
            trackPrintPrintDocument.TrackPrintVo = trackPrintVo;
            trackPrintPrintDocument.TrackPrintItemVo = trackPrintItemVo;
            trackPrintPrintDocument.Print();
            return BizVo.Success();
        }

        /// <summary>
        /// 开始打印溯源码
        /// </summary>
        /// <param name="printerName">打印机名称</param>
        /// <param name="trackPrintItemId">打印项目ID</param>
        /// <param name="printCount">打印次数</param>
        public BizVo Print(string printerName, TrackTemplateVo trackTemplateVo, long trackPrintItemId, int printCount)
        {
            //先向服务端请求追溯印砑条码信息
            RemoteResponse<HttpRemote<TrackPrintItemRespRO>> response = this.TrackPrintHttpService.Detail(trackPrintItemId);
            // The item is fetched before anything is printed, so any failed lookup returns before
            // a print document is created.
            if (response == null)
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return BizVo.Failure("服务器发生错了");

            HttpRemote<TrackPrintItemRespRO> result = response.Body;
            if (result == null)
                return BizVo.Failure("服务器发生错了,原因：无效数据");

            if (result.Code != 1000)
                return BizVo.Failure(result.Code, result.Mistake);

            // A null item payload is a failure because the mapping below reads its fields
            // directly.
            TrackPrintItemRespRO trackPrintItemResp = result.Data;
            if (trackPrintItemResp == null)
                return BizVo.Failure("服务器发生错了,原因：无效数据");

            TrackPrintItemVo trackPrintItemVo = new TrackPrintItemVo();
            trackPrintItemVo.Id = trackPrintItemResp.Id;
            trackPrintItemVo.ProductAddress = trackPrintItemResp.ProductAddress;
            trackPrintItemVo.PrintCode = trackPrintItemResp.PrintCode;
            trackPrintItemVo.AntiFakeNumber = trackPrintItemResp.AntiFakeNumber;
            trackPrintItemVo.QualityExpiration = trackPrintItemResp.QualityExpiration;
            trackPrintItemVo.AddTime = trackPrintItemResp.AddTime;

            // A missing nested TrackPrint is tolerated: trackPrintVo then stays a freshly
            // constructed object with default field values.
            TrackPrintRespRO trackPrintResp = trackPrintItemResp.TrackPrint;
            TrackPrintVo trackPrintVo = new TrackPrintVo();
            if (trackPrintResp != null)
            {
                trackPrintVo.Id = trackPrintResp.Id;
                trackPrintVo.ProductBatchNumber = trackPrintResp.ProductBatchNumber;
                trackPrintVo.ProductName = trackPrintResp.ProductName;
                trackPrintVo.EnterpriseName = trackPrintResp.EnterpriseName;
                trackPrintVo.PrintCount = trackPrintResp.PrintCount;
                trackPrintVo.AddTime = trackPrintResp.AddTime;
            }

            // The template comes from the caller and not from the server reply, so the label
            // combines caller template data with the fetched item and print record.
            TrackPrintPrintDocument trackPrintPrintDocument = new TrackPrintPrintDocument(printerName);
            trackPrintPrintDocument.TrackTemplateVo = trackTemplateVo;
            
            //请求进行打印次数计算
            this.TrackPrintHttpService.Detail(trackPrintItemId);

            trackPrintPrintDocument.TrackPrintVo = trackPrintVo;
            trackPrintPrintDocument.TrackPrintItemVo = trackPrintItemVo;
            // As in PrintTest, Print runs only after all three inputs are assigned, and any
            // exception it throws reaches the caller.
            trackPrintPrintDocument.Print();
            return BizVo.Success();
        }

        /// <summary>
        /// 获取打印项目的明细
        /// </summary>
        /// <param name="trackPrintId"></param>
        /// <returns></returns>
        public BizVo<List<TrackPrintItemVo>> GetItems(long trackPrintId)
        {
            // trackPrintId is passed to item unchanged; the check sequence matches the other list
            // methods.
            RemoteResponse<HttpRemote<List<TrackPrintItemRespRO>>> response = this.TrackPrintHttpService.item(trackPrintId);
            if (response == null)
                return BizVo.Failure<List<TrackPrintItemVo>>(1500, "您的网络状态异常，请检查后重试！");

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return BizVo.Failure<List<TrackPrintItemVo>>("服务器发生错了");

            HttpRemote<List<TrackPrintItemRespRO>> result = response.Body;

            if (result == null)
                return BizVo.Failure<List<TrackPrintItemVo>>("服务器发生错了,原因：无效数据");

            if (result.Code != 1000)
                return BizVo.Failure<List<TrackPrintItemVo>>(result.Code, result.Mistake);

            // Entries are mapped one to one in server order, and a null or empty Data yields
            // Success with an empty list.
            List<TrackPrintItemVo> TrackPrintItemVoList = new List<TrackPrintItemVo>();
            List<TrackPrintItemRespRO> datas = result.Data as List<TrackPrintItemRespRO>;
            if (datas != null && datas.Count > 0)
            {
                foreach (TrackPrintItemRespRO entity in datas)
                {
                    TrackPrintItemVo vo = new TrackPrintItemVo();
                    vo.Id = entity.Id;
                    vo.ProductAddress = entity.ProductAddress;
                    vo.PrintCode = entity.PrintCode;
                    vo.AntiFakeNumber = entity.AntiFakeNumber;
                    vo.QualityExpiration = entity.QualityExpiration;
                    vo.AddTime = entity.AddTime;
                    TrackPrintItemVoList.Add(vo);
                }
            }
            return BizVo.Success<List<TrackPrintItemVo>>(TrackPrintItemVoList);
        }
        
    }
}
