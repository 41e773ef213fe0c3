using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;

namespace SeldaTro.Service
{
    /// <summary>
    /// 商家角色管理
    /// </summary>
    [InjectRemote]
    [HttpMapping("Main/PurchaserRole")]
    public interface PurchaserRoleHttpService
    {
        /// <summary>
        /// 获取角色权限列表
        /// </summary>
        [GetMapping("rolePermission")]
        RemoteResponse<HttpRemote<Model.Remote.PurchaserRolePermissionRespRO>> RolePermission();

        /// <summary>
        /// 角色列表
        /// </summary>
        [GetMapping("listRole")]
        RemoteResponse<HttpRemote<System.Collections.Generic.List<Model.Remote.PurchaserRoleRespRO>>> ListRole();

        /// <summary>
        /// 添加角色
        /// </summary>
        [PostMapping("addRole", ContentType = "application/json")]
        RemoteResponse<HttpRemote> AddRole(RoleAddReqRO roleAddReqRo);

        /// <summary>
        /// 编辑角色
        /// </summary>
        [PostMapping("editRole", ContentType = "application/json")]
        RemoteResponse<HttpRemote> EditRole(RoleEditReqRO roleEditRoleRemote);

        /// <summary>
        /// 删除角色
        /// </summary>
        [GetMapping("delRole")]
        RemoteResponse<HttpRemote> DelRole(string roleId);
    }
}
