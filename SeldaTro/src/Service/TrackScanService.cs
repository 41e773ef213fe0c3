/*
 * Fetches trace-scan records and two scan reports through TrackScanHttpService, then turns the
 * remote objects into view objects wrapped in BizVo. All three methods share one failure ladder.
 * No response becomes code 1500 with a network message, and a non-200 HTTP status or an empty body
 * becomes a generic server error. A business code other than 1000 is passed through with the
 * server's own code and message. Only when every check passes is the data copied field by field,
 * and a missing data list yields success with an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Valnetia.SDK.Inject.Annotation;
using SeldaTro.Model.Vo;

namespace SeldaTro.Service
{
    /// <summary>
    /// 追溯扫码记录服务类
    /// </summary>
    [InjectService]
    public class TrackScanService
    {
        /// <summary>
        /// Filled by the injection container. The methods use it without a null check, so an
        /// instance created with new, where this property stays unset, fails on the first call.
        /// </summary>
        [InjectProperty]
        public TrackScanHttpService TrackScanHttpService { get; set; }

        /// <summary>
        /// 分页查询扫码记录
        /// </summary>
        public BizVo<List<TrackScanVo>> GetAllByPage(string startTime, string endTime, string keyword, int pageIndex = 1, int pageSize = 30)
        {
            // Paging defaults to page 1 with 30 rows, and all arguments are passed to the remote
            // call unchanged.
            var response = TrackScanHttpService.List(startTime, endTime, keyword, pageIndex, pageSize);
            // A null response is taken as a network failure and reported with code 1500, separate
            // from server-side errors.
            if (response == null)
                return BizVo.Failure<List<TrackScanVo>>(1500, "您的网络状态异常，请检查后重试！");

            if (response.StatusCode != 200)
                return BizVo.Failure<List<TrackScanVo>>("服务器发生错了");

            var result = response.Body;
            if (result == null)
                return BizVo.Failure<List<TrackScanVo>>("服务器发生错了,原因：无效数据");

            // 1000 is the success code inside the body; any other code is returned together with
            // the server's Mistake text.
            if (result.Code != 1000)
                return BizVo.Failure<List<TrackScanVo>>(result.Code, result.Mistake);

            // Null data maps to an empty list, so callers get success with zero rows instead of a
            // null list.
            var list = (result.Data ?? new List<Model.Remote.RBO.TrackScanRespRO>()).Select(ro => new TrackScanVo
            {
                Id = ro.Id,
                TrackTemplateId = ro.TrackTemplateId,
                ProductName = ro.ProductName,
                ProductBatchNumber = ro.ProductBatchNumber,
                AntiFakeNumber = ro.AntiFakeNumber,
                EnterpriseName = ro.EnterpriseName,
                ProvinceCode = ro.ProvinceCode,
                ProvinceName = ro.ProvinceName,
                CityCode = ro.CityCode,
                CityName = ro.CityName,
                DistrictCode = ro.DistrictCode,
                DistrictName = ro.DistrictName,
                PrintTime = ro.PrintTime,
                AddTime = ro.AddTime,
                LastUpdateTime = ro.LastUpdateTime,
                Deleted = ro.Deleted
            }).ToList();
            return BizVo.Success(list);
        }

        /// <summary>
        /// 按商品统计扫码
        /// </summary>
        public BizVo<List<ScanProductReportVo>> GetProductReport(string startTime, string endTime)
        {
            // Unlike the paged query, the report takes only the time range and returns every row
            // in it.
            var response = TrackScanHttpService.ProductReport(startTime, endTime);
            if (response == null)
                return BizVo.Failure<List<ScanProductReportVo>>(1500, "您的网络状态异常，请检查后重试！");

            if (response.StatusCode != 200)
                return BizVo.Failure<List<ScanProductReportVo>>("服务器发生错了");

            var result = response.Body;
            if (result == null)
                return BizVo.Failure<List<ScanProductReportVo>>("服务器发生错了,原因：无效数据");

            if (result.Code != 1000)
                return BizVo.Failure<List<ScanProductReportVo>>(result.Code, result.Mistake);

            // Proportion is copied as the server sent it; nothing here derives it from ScanCount.
            var list = (result.Data ?? new List<Model.Remote.RBO.MyApp.ScanProductReportRespRO>()).Select(ro => new ScanProductReportVo
            {
                ProductName = ro.ProductName,
                ScanCount = ro.ScanCount,
                Proportion = ro.Proportion
            }).ToList();
            return BizVo.Success(list);
        }

        /// <summary>
        /// 按地区统计扫码
        /// </summary>
        public BizVo<List<ScanRegionReportVo>> GetRegionReport(string startTime, string endTime)
        {
            var response = TrackScanHttpService.RegionReport(startTime, endTime);
            if (response == null)
                return BizVo.Failure<List<ScanRegionReportVo>>(1500, "您的网络状态异常，请检查后重试！");

            if (response.StatusCode != 200)
                return BizVo.Failure<List<ScanRegionReportVo>>("服务器发生错了");

            var result = response.Body;
            if (result == null)
                return BizVo.Failure<List<ScanRegionReportVo>>("服务器发生错了,原因：无效数据");

            if (result.Code != 1000)
                return BizVo.Failure<List<ScanRegionReportVo>>(result.Code, result.Mistake);

            var list = (result.Data ?? new List<Model.Remote.RBO.ScanRegionReportRespRO>()).Select(ro => new ScanRegionReportVo
            {
                RegionCode = ro.RegionCode,
                RegionName = ro.RegionName,
                ScanCount = ro.ScanCount,
                Proportion = ro.Proportion
            }).ToList();
            return BizVo.Success(list);
        }
    }
}
