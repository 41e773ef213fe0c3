using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;

namespace SeldaTro.Service
{
    /// <summary>
    /// 交易http服务
    /// </summary>
    [InjectRemote]
    [HttpMapping("Main/CollectOrder")]
    public interface ExchangeCollectOrderHttpService
    {
        /// <summary>
        /// 结算单列表
        /// </summary>
        /// <returns></returns>
        [PostMapping("list", ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote<List<ExchangeCollectOrderRespRO>>> List(
            ExchangeCollectOrderScanReqRO exchangeCollectOrderScanReqRo);

        /// <summary>
        /// 结算单列表统计
        /// </summary>
        /// <returns></returns>
        [PostMapping("listSummary", ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote<ExchangeCollectOrderListSummaryRespRO>> ListSummary(
            ExchangeCollectOrderScanReqRO exchangeCollectOrderScanReqRo);

        /// <summary>
        /// 结算单列表导出
        /// </summary>
        /// <returns></returns>
        [PostMapping("listExport", ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote<string>> ListExport(
            ExchangeCollectOrderScanReqRO exchangeCollectOrderScanReqRo);

        /// <summary>
        /// 结算单详情
        /// </summary>
        /// <returns></returns>
        [PostMapping("view")]
        RemoteResponse<HttpRemote<ExchangeCollectOrderRespRO>> View(string id);

        /// <summary>
        /// 添加交易
        /// </summary>
        /// <param name="exchangeCollectOrderAddReqRo"></param>
        /// <returns></returns>
        [PostMapping("add", ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote<string>> Add(ExchangeCollectOrderAddReqRO exchangeCollectOrderAddReqRo);

        /// <summary>
        /// 编辑结算单
        /// </summary>
        /// <param name="exchangeCollectOrderEditReqRo"></param>
        /// <returns></returns>
        [PostMapping("edit", ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote> Edit(ExchangeCollectOrderEditReqRO exchangeCollectOrderEditReqRo);

        /// <summary>
        /// 删除结算单
        /// </summary>
        /// <param name="exchangeCollectOrderDelReqRo"></param>
        /// <returns></returns>
        [PostMapping("del", ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote> Del(ExchangeCollectOrderDelReqRO exchangeCollectOrderDelReqRo);

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="printText"></param>
        /// <returns></returns>
        [PostMapping("print")]
        RemoteResponse<HttpRemote> Print(string orderId, string printText);
    }
}
