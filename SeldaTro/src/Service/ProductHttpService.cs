using System;
using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.Manage;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;

namespace SeldaTro.Service
{
    /// <summary>
    /// 产品管理Http接口
    /// </summary>
    [InjectRemote]
    [HttpMapping("Main/Product")]
    public interface ProductHttpService
    {
        /// <summary>
        /// 列表
        /// </summary>
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<ProductRespRO>>> List(String keyword, int pageIndex, int pageSize);

        /// <summary>
        /// 简易列表
        /// </summary>
        [PostMapping("listSimple")]
        RemoteResponse<HttpRemote<List<ProductRespRO>>> ListSimple(string keyword, int enabled);

        /// <summary>
        /// 仅获取基础产品的列表
        /// </summary>
        [PostMapping("listOnlyProduct")]
        RemoteResponse<HttpRemote<List<ProductRespRO>>> ListOnlyProduct(string keyword);

        /// <summary>
        /// 获取第一个产品基础信息
        /// </summary>
        [PostMapping("first")]
        RemoteResponse<HttpRemote<ProductRespRO>> First();

        /// <summary>
        /// 详情
        /// </summary>
        [PostMapping("view")]
        RemoteResponse<HttpRemote<ProductRespRO>> View(String productId);

        /// <summary>
        /// 新增
        /// </summary>
        [PostMapping("add", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Add(ProductAddReqRO reqRo);

        /// <summary>
        /// 编辑
        /// </summary>
        [PostMapping("edit", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Edit(ProductEditReqRO reqRo);

        /// <summary>
        /// 删除
        /// </summary>
        [PostMapping("del", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Del(ProductDelReqRO reqRo);




        /// <summary>
        /// 查询基础套餐和付费产品列表
        /// </summary>
        [PostMapping("detailList")]
        RemoteResponse<HttpRemote<List<ProductRespRO>>> DetailList();


        /// <summary>
        /// 发送指定手机验证码token
        /// </summary>
        [PostMapping("sendDelValidCode")]
        RemoteResponse<HttpRemote> SendDelValidCode();
    }
}
