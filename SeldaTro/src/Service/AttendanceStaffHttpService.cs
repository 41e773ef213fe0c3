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
    /// 员工http服务
    /// </summary>
    [InjectRemote]
    [HttpMapping("Applet/Staff")]
    public interface AttendanceStaffHttpService
    {
        /// <summary>
        /// 根据部门加载员工
        /// </summary>
        /// <returns></returns>
        [PostMapping("listByDeptId")]
        RemoteResponse<HttpRemote<List<StaffRespRO>>> ListByDeptId(string deptId);
        /// <summary>
        /// 员工列表
        /// </summary>
        /// <returns></returns>
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<StaffRespRO>>> List(string keyword, int pageIndex, int pageSize);
        /// <summary>
        /// 员工详情
        /// </summary>
        /// <returns></returns>
        [PostMapping("view")]
        RemoteResponse<HttpRemote<StaffRespRO>> View(string staffId);
        /// <summary>
        /// 添加员工
        /// </summary>
        /// <param name="staffAddStaffDto"></param>
        /// <returns></returns>
        [PostMapping("add", ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote> Add(StaffAddReqRO staffAddStaffDto);
        /// <summary>
        /// 编辑员工
        /// </summary>
        /// <param name="staffEditStaffDto"></param>
        /// <returns></returns>
        [PostMapping("edit", ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote> Edit(StaffEditReqRO staffEditStaffDto);
        /// <summary>
        /// 删除员工
        /// </summary>
        /// <returns></returns>
        [PostMapping("del")]
        RemoteResponse<HttpRemote> Del(string id);

    }
}
