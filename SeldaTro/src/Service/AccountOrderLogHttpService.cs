using System.Collections.Generic;
using SeldaTro.Model.Remote;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
namespace SeldaTro.Service
{
    /// <summary>
    /// 交易http服务
    /// </summary>
    [InjectRemote]
    [HttpMapping("Main/AccountOrderLog")]
    public interface AccountOrderLogHttpService
    {
        /// <summary>
        /// 账更记录列表
        /// </summary>
        /// <returns></returns>
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<AccountOrderLogRespRO>>> List(string accountId, string sTime, string eTime, int pageIndex, int pageSize);
        /// <summary>
        /// 账更记录列表统计
        /// </summary>
        /// <returns></returns>
        [PostMapping("listSummary")]
        RemoteResponse<HttpRemote<AccountOrderLogSummaryRespRO>> ListSummary(string accountId, string sTime, string eTime);
    }
}
