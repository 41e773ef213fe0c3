using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
using System;
using System.Collections.Generic;

namespace SeldaTro.Service
{
    /// <summary>
    /// 商家员工管理Http接口
    /// </summary>
    [InjectRemote]
    [HttpMapping("Main/PurchaserStaff")]
    public interface PurchaserStaffHttpService
    {
        /// <summary>
        /// 列表
        /// </summary>
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<PurchaserStaffRespRO>>> List(String keyword, int pageIndex, int pageSize);


        /// <summary>
        /// 详情
        /// </summary>
        [PostMapping("view")]
        RemoteResponse<HttpRemote<PurchaserStaffRespRO>> View(String staffId);

        /// <summary>
        /// 新增
        /// </summary>
        [PostMapping("add", ContentType = "application/json")]
        RemoteResponse<HttpRemote> AddStaff(PurchaserStaffAddReqRO purchaserStaffAddReqRo);

        /// <summary>
        /// 编辑
        /// </summary>
        [PostMapping("edit", ContentType = "application/json")]
        RemoteResponse<HttpRemote> EditStaff(PurchaserStaffEditReqRO purchaserStaffEditPurchaserStaffRemote);


        /// <summary>
        /// 删除
        /// </summary>
        [PostMapping("del")]
        RemoteResponse<HttpRemote> DelStaff(String staffId);
    }
}
