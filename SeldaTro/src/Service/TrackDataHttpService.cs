/*
 * Declares four aggregate queries under Applet/TrackData that each take the same startTime and
 * endTime strings. SumHeader returns one header object. SumProvince, SumCounty and SumTrend each
 * return a list of rows for that range.
 */
using System.Collections.Generic;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO.MyApp;

namespace SeldaTro.Service
{
    [InjectRemote]
    [HttpMapping("Applet/TrackData")]
    public interface TrackDataHttpService
    {
        [PostMapping("sumHeader")]
        RemoteResponse<HttpRemote<TrackDataHeaderRespRO>> SumHeader(string startTime, string endTime);

        [PostMapping("sumProvince")]
        RemoteResponse<HttpRemote<List<TrackDataProvinceRespRO>>> SumProvince(string startTime, string endTime);

        /// <summary>
        /// Returns TrackDataRegionRespRO rows even though the path is sumCounty.
        /// </summary>
        [PostMapping("sumCounty")]
        RemoteResponse<HttpRemote<List<TrackDataRegionRespRO>>> SumCounty(string startTime, string endTime);

        [PostMapping("sumTrend")]
        RemoteResponse<HttpRemote<List<TrackDataTrendRespRO>>> SumTrend(string startTime, string endTime);
    }
}
