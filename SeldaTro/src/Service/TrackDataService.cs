/*
 * Fetches traceability statistics for a time range from TrackDataHttpService and converts the
 * remote objects into view objects wrapped in BizVo. All four methods check the reply in the same
 * order. A null response becomes a failure with code 1500, and a non-OK HTTP status or a null body
 * becomes a server failure. Any envelope Code other than 1000 is passed through with the server's
 * Mistake text, and only after that is the payload copied field by field. The header method fails
 * on a null payload, while the three list methods return an empty list instead.
 */
using System.Collections.Generic;
using Valnetia.SDK.Inject.Annotation;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Remote;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO.MyApp;

namespace SeldaTro.Service
{
    /// <summary>
    /// 追溯数据统计服务类
    /// </summary>
    [InjectService]
    public class TrackDataService
    {
        /// <summary>
        /// Set by the injection framework through InjectProperty; every method dereferences it
        /// directly, so calling any method while it is still null throws NullReferenceException.
        /// </summary>
        [InjectProperty]
        public TrackDataHttpService TrackDataHttpService { get; set; }

        /// <summary>
        /// 获取追溯统计头部数据
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public BizVo<TrackDataHeaderVo> GetSumHeader(string startTime, string endTime)
        {
            // The startTime and endTime strings are forwarded unchanged, so their format is
            // whatever SumHeader expects; no parsing or range check happens here.
            RemoteResponse<HttpRemote<TrackDataHeaderRespRO>> response = this.TrackDataHttpService.SumHeader(startTime, endTime);
            if (response == null)
                return BizVo.Failure<TrackDataHeaderVo>(1500, "您的网络状态异常，请检查后重试！");

            // Each check relies on the one before it: response is known to be non-null here, and
            // Body is read only after a 200 status, so a 500 reply returns before the body is
            // touched.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return BizVo.Failure<TrackDataHeaderVo>("服务器发生错了");

            HttpRemote<TrackDataHeaderRespRO> result = response.Body;

            if (result == null)
                return BizVo.Failure<TrackDataHeaderVo>("服务器发生错了,原因：无效数据");

            // 1000 is the only envelope code treated as success; for example Code 2001 returns a
            // failure carrying 2001 and the server's Mistake text unchanged.
            if (result.Code != 1000)
                return BizVo.Failure<TrackDataHeaderVo>(result.Code, result.Mistake);

            // Unlike the list methods, a null header payload is a failure; without this check the
            // property reads below would throw NullReferenceException.
            if (result.Data == null)
                return BizVo.Failure<TrackDataHeaderVo>("服务器发生错了,原因：无效数据");

            TrackDataHeaderRespRO respRO = result.Data as TrackDataHeaderRespRO;
            // The four totals are copied one to one; nothing is summed, recomputed or validated
            // here.
            return BizVo.Success<TrackDataHeaderVo>(new TrackDataHeaderVo
            {
                TotalScanCount = respRO.TotalScanCount,
                TotalScanPersonCount = respRO.TotalScanPersonCount,
                TotalPrintCount = respRO.TotalPrintCount,
                TotalScanRegionCount = respRO.TotalScanRegionCount,
            });
        }

        /// <summary>
        /// 获取追溯统计--按省统计数据
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public BizVo<List<TrackDataProvinceVo>> GetSumProvince(string startTime, string endTime)
        {
            // Same check sequence as GetSumHeader; only the handling of the payload differs.
            RemoteResponse<HttpRemote<List<TrackDataProvinceRespRO>>> response = this.TrackDataHttpService.SumProvince(startTime, endTime);
            if (response == null)
                return BizVo.Failure<List<TrackDataProvinceVo>>(1500, "您的网络状态异常，请检查后重试！");

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return BizVo.Failure<List<TrackDataProvinceVo>>("服务器发生错了");

            HttpRemote<List<TrackDataProvinceRespRO>> result = response.Body;

            if (result == null)
                return BizVo.Failure<List<TrackDataProvinceVo>>("服务器发生错了,原因：无效数据");

            if (result.Code != 1000)
                return BizVo.Failure<List<TrackDataProvinceVo>>(result.Code, result.Mistake);

            // The result list exists before the payload is inspected, so a null or empty Data
            // still yields success; for example Data null returns Success with Count 0.
            List<TrackDataProvinceVo> dataVos = new List<TrackDataProvinceVo>();
            List<TrackDataProvinceRespRO> datas = result.Data as List<TrackDataProvinceRespRO>;
            if (datas != null && datas.Count > 0)
            {
                // One view object per remote entry, kept in the server's order; entries are not
                // filtered, merged or sorted.
                foreach (TrackDataProvinceRespRO entity in datas)
                {
                    TrackDataProvinceVo dataVo = new TrackDataProvinceVo();
                    dataVo.RegionCode = entity.RegionCode;
                    dataVo.RegionName = entity.RegionName;
                    dataVo.ScanCount = entity.ScanCount;
                    dataVos.Add(dataVo);
                }
            }
            return BizVo.Success<List<TrackDataProvinceVo>>(dataVos);
        }

        /// <summary>
        /// 获取追溯统计--市、区统计数据
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public BizVo<List<TrackDataRegionVo>> GetSumCounty(string startTime, string endTime)
        {
            // Same check sequence as GetSumHeader, calling SumCounty with the same unchanged time
            // range.
            RemoteResponse<HttpRemote<List<TrackDataRegionRespRO>>> response = this.TrackDataHttpService.SumCounty(startTime, endTime);
            if (response == null)
                return BizVo.Failure<List<TrackDataRegionVo>>(1500, "您的网络状态异常，请检查后重试！");

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return BizVo.Failure<List<TrackDataRegionVo>>("服务器发生错了");

            HttpRemote<List<TrackDataRegionRespRO>> result = response.Body;

            if (result == null)
                return BizVo.Failure<List<TrackDataRegionVo>>("服务器发生错了,原因：无效数据");

            if (result.Code != 1000)
                return BizVo.Failure<List<TrackDataRegionVo>>(result.Code, result.Mistake);

            List<TrackDataRegionVo> dataVos = new List<TrackDataRegionVo>();
            List<TrackDataRegionRespRO> datas = result.Data as List<TrackDataRegionRespRO>;
            if (datas != null && datas.Count > 0)
            {
                foreach (TrackDataRegionRespRO entity in datas)
                {
                    TrackDataRegionVo dataVo = new TrackDataRegionVo();
                    dataVo.ProvinceCode = entity.ProvinceCode;
                    dataVo.ProvinceName = entity.ProvinceName;
                    dataVo.Address = entity.Address;
                    // Proportion is copied as received; it is not recalculated from ScanCount or
                    // from the other entries.
                    dataVo.Proportion = entity.Proportion;
                    dataVo.ScanCount = entity.ScanCount;
                    dataVos.Add(dataVo);
                }
            }
            return BizVo.Success<List<TrackDataRegionVo>>(dataVos);
        }

        /// <summary>
        /// 获取追溯统计--按时间统计数据
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public BizVo<List<TrackDataTrendVo>> GetSumTrend(string startTime, string endTime)
        {
            // Same check sequence as GetSumHeader, calling SumTrend with the unchanged time range.
            RemoteResponse<HttpRemote<List<TrackDataTrendRespRO>>> response = this.TrackDataHttpService.SumTrend(startTime, endTime);
            if (response == null)
                return BizVo.Failure<List<TrackDataTrendVo>>(1500, "您的网络状态异常，请检查后重试！");

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return BizVo.Failure<List<TrackDataTrendVo>>("服务器发生错了");

            HttpRemote<List<TrackDataTrendRespRO>> result = response.Body;

            if (result == null)
                return BizVo.Failure<List<TrackDataTrendVo>>("服务器发生错了,原因：无效数据");

            if (result.Code != 1000)
                return BizVo.Failure<List<TrackDataTrendVo>>(result.Code, result.Mistake);

            List<TrackDataTrendVo> dataVos = new List<TrackDataTrendVo>();
            List<TrackDataTrendRespRO> datas = result.Data as List<TrackDataTrendRespRO>;
            if (datas != null && datas.Count > 0)
            {
                foreach (TrackDataTrendRespRO entity in datas)
                {
                    TrackDataTrendVo dataVo = new TrackDataTrendVo();
                    // ScanTime is copied without parsing, so both its format and how the points
                    // are grouped over time come from the server.
                    dataVo.ScanTime = entity.ScanTime;
                    dataVo.ScanCount = entity.ScanCount;
                    dataVos.Add(dataVo);
                }
            }
            return BizVo.Success<List<TrackDataTrendVo>>(dataVos);
        }
    }
}
