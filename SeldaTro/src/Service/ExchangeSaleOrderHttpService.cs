/*
 * Declares the sale-order calls on the Main/SaleOrder route, covering listing, totals, export,
 * viewing, creation, editing, deletion and printing. List, ListSummary and ListExport share
 * ExchangeSaleOrderScanReqRO, so one filter yields the rows, their totals and the export. Add and
 * ListExport return a string payload, while Edit, Del and Print return HttpRemote with no payload.
 * View returns a single order of the same type that List returns; View and Print take plain
 * strings and declare no content type, and the rest send JSON.
 */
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
    /// Del takes a request object rather than a bare id, unlike View and Print, so deletion inputs
    /// are declared as application/json.
    /// </summary>
    [HttpMapping("Main/SaleOrder")]
    [InjectRemote]
    public interface ExchangeSaleOrderHttpService
    {

        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="exchangeSaleOrderScanReqRo"></param>
        /// <returns></returns>
        [PostMapping("list", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<ExchangeSaleOrderRespRO>>> List(ExchangeSaleOrderScanReqRO exchangeSaleOrderScanReqRo);

        /// <summary>
        /// 列表汇总
        /// </summary>
        /// <param name="exchangeSaleOrderScanReqRo"></param>
        /// <returns></returns>
        [PostMapping("listSummary", ContentType = "application/json")]
        RemoteResponse<HttpRemote<ExchangeSaleOrderListSummaryRespRO>> ListSummary(ExchangeSaleOrderScanReqRO exchangeSaleOrderScanReqRo);

        /// <summary>
        /// 导出列表
        /// </summary>
        /// <param name="exchangeSaleOrderScanReqRo"></param>
        /// <returns></returns>
        [PostMapping("listExport", ContentType = "application/json")]
        RemoteResponse<HttpRemote<string>> ListExport(ExchangeSaleOrderScanReqRO exchangeSaleOrderScanReqRo);

        /// <summary>
        /// 查看
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [PostMapping("view")]
        RemoteResponse<HttpRemote<ExchangeSaleOrderRespRO>> View(string id);

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="exchangeSaleOrderAddReqRo"></param>
        /// <returns></returns>
        [PostMapping("add", ContentType = "application/json")]
        RemoteResponse<HttpRemote<string>> Add(ExchangeSaleOrderAddReqRO exchangeSaleOrderAddReqRo);

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="exchangeSaleOrderEditReqRo"></param>
        /// <returns></returns>
        [PostMapping("edit", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Edit(ExchangeSaleOrderEditReqRO exchangeSaleOrderEditReqRo);

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="exchangeSaleOrderDelReqRo"></param>
        /// <returns></returns>
        [PostMapping("del", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Del(ExchangeSaleOrderDelReqRO exchangeSaleOrderDelReqRo);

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
