using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;

namespace SeldaTro.Service
{
    [HttpMapping("Main/Farmer")]
    [InjectRemote]
    public interface FarmerHttpService
    {
        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="startOrderCount"></param>
        /// <param name="endOrderCount"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<FarmerRespRO>>> List(string keyword, int startOrderCount, int endOrderCount, int pageIndex, int pageSize);

        /// <summary>
        /// 精简列表
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        [PostMapping("listSimple")]
        RemoteResponse<HttpRemote<List<FarmerRespRO>>> ListSimple(string keyword);

        /// <summary>
        /// 查看
        /// </summary>
        /// <param name="farmerId"></param>
        /// <returns></returns>
        [PostMapping("view")]
        RemoteResponse<HttpRemote<FarmerRespRO>> View(string farmerId);

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="farmerAddFarmerRemote"></param>
        /// <returns></returns>
        [PostMapping("add", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Add(FarmerAddReqRO farmerAddFarmerRemote);

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="farmerEditReqRo"></param>
        /// <returns></returns>
        [PostMapping("edit", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Edit(FarmerEditReqRO farmerEditReqRo);

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="farmerId"></param>
        /// <returns></returns>
        [PostMapping("del")]
        RemoteResponse<HttpRemote> Del(string farmerId);

        /// <summary>
        /// 创建货主下拉选择
        /// </summary>
        /// <param name="reqRo"></param>
        /// <returns></returns>
        [PostMapping("listDrop", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<FarmerRespRO>>> ListDrop(FarmerDropReqRO reqRo);
    }
}
