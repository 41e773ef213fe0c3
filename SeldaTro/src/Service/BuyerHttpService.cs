using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
namespace SeldaTro.Service
{
    /// <summary>
    /// 买家http服务
    /// </summary>
    [InjectRemote]
    [HttpMapping("Main/Buyer")]
    public interface BuyerHttpService
    {
        /// <summary>
        /// 买家列表
        /// </summary>
        /// <returns></returns>
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<BuyerRespRO>>> List(string keyword, int startOrderCount, int endOrderCount,
            int pageIndex, int pageSize);

        /// <summary>
        /// 买家简单列表
        /// </summary>
        /// <returns></returns>
        [PostMapping("listSimple")]
        RemoteResponse<HttpRemote<List<BuyerRespRO>>> ListSimple(string keyword);

        /// <summary>
        /// 买家详情
        /// </summary>
        /// <returns></returns>
        [PostMapping("view")]
        RemoteResponse<HttpRemote<BuyerRespRO>> View(string buyerId);

        /// <summary>
        /// 添加买家
        /// </summary>
        /// <param name="buyerAddReqRo"></param>
        /// <returns></returns>
        [PostMapping("add", ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote> Add(BuyerAddReqRO buyerAddReqRo);

        /// <summary>
        /// 编辑买家
        /// </summary>
        /// <param name="buyerEditBuyerRemote"></param>
        /// <returns></returns>
        [PostMapping("edit", ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote> Edit(BuyerEditReqRO buyerEditBuyerRemote);

        /// <summary>
        /// 删除买家
        /// </summary>
        /// <returns></returns>
        [PostMapping("del")]
        RemoteResponse<HttpRemote> Del(string buyerId);
        /// <summary>
        /// 简单列表
        /// </summary>
        /// <returns></returns>
        [PostMapping("listDrop", ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote<List<BuyerRespRO>>> ListDrop(BuyerDropReqRO reqRo);

    }
}
