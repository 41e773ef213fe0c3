using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
using System;
using System.Collections.Generic;

namespace SeldaTro.Service
{
    /// <summary>
    /// 商品仓库Http接口
    /// </summary>
    [InjectRemote]
    [HttpMapping("Main/Stock")]
    public interface StockHttpService
    {
        /// <summary>
        /// 列表
        /// </summary>
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<StockRespRO>>> List(String keyword, int pageIndex, int pageSize);

        /// <summary>
        /// 简易列表
        /// </summary>
        [PostMapping("listSimple")]
        RemoteResponse<HttpRemote<List<StockRespRO>>> ListSimple(string keyword, int enabled);

        /// <summary>
        /// 详情
        /// </summary>
        [PostMapping("view")]
        RemoteResponse<HttpRemote<StockRespRO>> View(String stockId);

        /// <summary>
        /// 新增
        /// </summary>
        [PostMapping("add", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Add(StockAddReqRO stockAddReqRo);

        /// <summary>
        /// 编辑
        /// </summary>
        [PostMapping("edit", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Edit(StockEditReqRO stockEditStockRemote);
        

        /// <summary>
        /// 删除
        /// </summary>
        [PostMapping("del")]
        RemoteResponse<HttpRemote> Del(String stockId);


        /// <summary>
        /// 删除
        /// </summary>
        [PostMapping("del", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Del(StockDelReqRO delReqRo);

        /// <summary>
        /// 发送指定手机验证码token
        /// </summary>
        [PostMapping("sendDelValidCode")]
        RemoteResponse<HttpRemote> SendDelValidCode();

    }
}
