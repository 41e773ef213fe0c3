/*
 * Declares a remote contract under the Gather/Profit mapping with two POST calls. Both send the
 * same ScanProfitListReqRO as JSON, so one filter object drives both: ListProduct returns
 * per-product rows and StatisticsReport returns a single report object.
 */
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
using System.Collections.Generic;
using SeldaTro.Model.Remote.RBO.MyApp;

namespace SeldaTro.Service.Gather
{
    [InjectRemote]
    [HttpMapping("Gather/Profit")]
    public interface ProfitHttpService
    {
        [PostMapping("listProduct", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<ProfitProductRespRO>>> ListProduct(ScanProfitListReqRO scanProfitListReqRo);

        [PostMapping("statisticsReport", ContentType = "application/json")]
        RemoteResponse<HttpRemote<ProfitStatisticsReportRespRO>> StatisticsReport(ScanProfitListReqRO scanProfitListReqRo);
    }
}
