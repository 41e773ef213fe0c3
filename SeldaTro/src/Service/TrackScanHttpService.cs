/*
 * Declares the scan-tracking calls under Applet/TrackScan: a paged list filtered by time range and
 * keyword, plus product and region reports over a time range. List and RegionReport name their
 * result types through Model.Remote.RBO explicitly, while ProductReport's type resolves through
 * the usings.
 */
using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO.MyApp;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;

namespace SeldaTro.Service
{
    [InjectRemote]
    [HttpMapping("Applet/TrackScan")]
    public interface TrackScanHttpService
    {
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<Model.Remote.RBO.TrackScanRespRO>>> List(string startTime, string endTime,
            string keyword, int pageIndex, int pageSize);

        [PostMapping("productReport")]
        RemoteResponse<HttpRemote<List<ScanProductReportRespRO>>> ProductReport(string startTime, string endTime);

        [PostMapping("regionReport")]
        RemoteResponse<HttpRemote<List<Model.Remote.RBO.ScanRegionReportRespRO>>> RegionReport(string startTime, string endTime);
    }
}
