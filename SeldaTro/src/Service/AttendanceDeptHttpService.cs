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
    /// 部门http服务
    /// </summary>
    [InjectRemote]
    [HttpMapping("Applet/Dept")]
    public interface AttendanceDeptHttpService
    {
        /// <summary>
        /// 部门列表
        /// </summary>
        /// <returns></returns>
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<DeptRespRO>>> List(string keyword, int pageIndex, int pageSize);
        /// <summary>
        /// 部门简单列表
        /// </summary>
        /// <returns></returns>
        [PostMapping("simpleList")]
        RemoteResponse<HttpRemote<List<DeptRespRO>>> SimpleList(string keyword);
        /// <summary>
        /// 部门详情
        /// </summary>
        /// <returns></returns>
        [PostMapping("view")]
        RemoteResponse<HttpRemote<DeptRespRO>> View(string deptId);
        /// <summary>
        /// 添加部门
        /// </summary>
        /// <param name="deptAddDeptDto"></param>
        /// <returns></returns>
        [PostMapping("add", ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote> Add(DeptAddReqRO deptAddDeptDto);
        /// <summary>
        /// 编辑部门
        /// </summary>
        /// <param name="deptEditDeptDto"></param>
        /// <returns></returns>
        [PostMapping("edit", ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote> Edit(DeptEditReqRO deptEditDeptDto);
        /// <summary>
        /// 删除部门
        /// </summary>
        /// <returns></returns>
        [PostMapping("del")]
        RemoteResponse<HttpRemote> Del(string id);

    }
}
