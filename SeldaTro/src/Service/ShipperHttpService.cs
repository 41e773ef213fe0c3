using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
using System;
using System.Collections.Generic;

namespace SeldaTro.Service
{
    /// <summary>
    /// 供应商Http接口
    /// </summary>
    [InjectRemote]
    [HttpMapping("Main/Shipper")]
    public interface ShipperHttpService
    {
        /// <summary>
        /// 列表
        /// </summary>
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<ShipperRespRO>>> List(String keyword, int pageIndex, int pageSize);

        /// <summary>
        /// 简易列表
        /// </summary>
        [PostMapping("listSimple")]
        RemoteResponse<HttpRemote<List<ShipperRespRO>>> ListSimple(string keyword, int enabled);

        /// <summary>
        /// 详情
        /// </summary>
        [PostMapping("view")]
        RemoteResponse<HttpRemote<ShipperRespRO>> View(String shipperId);

        /// <summary>
        /// 新增
        /// </summary>
        [PostMapping("add", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Add(ShipperAddReqRO shipperAddReqRo);

        /// <summary>
        /// 编辑
        /// </summary>
        [PostMapping("edit", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Edit(ShipperEditReqRO shipperEditShipperRemote);
       

        /// <summary>
        /// 删除
        /// </summary>
        [PostMapping("del")]
        RemoteResponse<HttpRemote> Del(String shipperId);

        /// <summary>
        /// 删除
        /// </summary>
        [PostMapping("del", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Del(ShipperDelReqRO delReqRo);

        /// <summary>
        /// 发送指定手机验证码token
        /// </summary>
        [PostMapping("sendDelValidCode")]
        RemoteResponse<HttpRemote> SendDelValidCode();
    }
}
