/*
 * Wraps the purchaser role and permission HTTP calls and turns each RemoteResponse into a BizVo
 * result for callers. Every method runs the same checks in order: a null response fails with code
 * 1500 and a network message, a status other than 200 fails, a null body fails, and a business
 * Code other than 1000 fails with the server's code and Mistake text. Only when all checks pass do
 * the read methods copy the remote objects, including nested lists, into new view objects. AddRole
 * also asks GBiz.MemberCheckService before it sends anything. All methods call the injected
 * PurchaserRoleHttpService, so it must be set before any call.
 */
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using System.Collections.Generic;

namespace SeldaTro.Service
{
    /// <summary>
    /// The only state is the injected HTTP service, so calls share no data with each other.
    /// </summary>
    [InjectService]
    public class PurchaserRoleService
    {
        /// <summary>
        /// 岗位角色相关
        /// </summary>
        [InjectProperty]
        public PurchaserRoleHttpService PurchaserRoleHttpService { get; set; }

        /// <summary>
        /// 获取角色/权限列表并封装角色的权限
        /// </summary>
        /// <returns>返回角色权限列表(封装角色的权限)</returns>
        public BizVo<PurchaserRolePermissionVo> GetRolePermissionList()
        {
            // The call is synchronous, and the checks below read its result directly.
            RemoteResponse<HttpRemote<PurchaserRolePermissionRespRO>> response = PurchaserRoleHttpService.RolePermission();
            if (response == null)
            {
                // A null response counts as a network failure and always gets code 1500, whatever
                // the cause.
                return BizVo.Failure<PurchaserRolePermissionVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            //检查http是否成功
            if (response.StatusCode != 200)
            {
                // Only this method adds the response Description to the message; the other methods
                // return the bare text.
                return BizVo.Failure<PurchaserRolePermissionVo>("服务器发生错了 原因：" + response.Description);
            }
            HttpRemote<PurchaserRolePermissionRespRO> httpRemote = response.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<PurchaserRolePermissionVo>("服务器发生错了,原因：无效数据");
            }
            //检查业务是否成功
            if (httpRemote.Code != 1000)
            {
                // The server's code and Mistake pass through unchanged, so callers can tell
                // business failures apart from the fixed 1500 code.
                return BizVo.Failure<PurchaserRolePermissionVo> (httpRemote.Code , httpRemote.Mistake);
            }
            // Both lists are created before any data is read, so a successful result always holds
            // non-null lists even when the server sends none.
            PurchaserRolePermissionVo purchaserRolePermissionVo = new PurchaserRolePermissionVo();
            purchaserRolePermissionVo.PurchaserRoleList = new List<PurchaserRoleVo>();
            purchaserRolePermissionVo.SysPermissionTypeList = new List<SysPermissionTypeVo>();
            // 把http映射转换为biz返回
            var respData = httpRemote.Data;

            //系统权限类型集
            var SysPermissionTypeList = respData.SysPermissionTypeList;
            // A null or empty type list leaves the empty list created above in place.
            if(SysPermissionTypeList != null && SysPermissionTypeList.Count > 0)
            {
                foreach(var item in SysPermissionTypeList)
                {
                    var sysPermissionType = new SysPermissionTypeVo();
                    sysPermissionType.Id = item.Id;
                    sysPermissionType.Name = item.Name;
                    sysPermissionType.AddTime = item.AddTime;
                    sysPermissionType.LastUpdateTime = item.LastUpdateTime;
                    // Each type gets its own list before the inner loop runs, so a type with no
                    // permissions still has an empty, non-null list.
                    sysPermissionType.SysPermissionList = new List<SysPermissionVo>();
                    var SysPermissionList = item.SysPermissionList;
                    if(SysPermissionList != null && SysPermissionList.Count > 0)
                    {
                        foreach(var item2 in SysPermissionList)
                        {
                            var permissionVo = new SysPermissionVo();
                            permissionVo.Id = item2.Id;
                            permissionVo.PermsName = item2.PermsName;
                            permissionVo.PermsValue = item2.PermsValue;
                            permissionVo.PermsCode = item2.PermsCode;
                            // A missing Selected becomes 0: null maps to 0, and a sent value such
                            // as 1 stays 1.
                            permissionVo.Selected = item2.Selected ?? 0;
                            permissionVo.PermsTypeId = item2.PermsTypeId;
                            permissionVo.AddTime = item2.AddTime;
                            permissionVo.LastUpdateTime = item2.LastUpdateTime;
                            sysPermissionType.SysPermissionList.Add(permissionVo);
                        }
                    }
                    // The type is added after its permissions are filled, and the server's order
                    // is kept.
                    purchaserRolePermissionVo.SysPermissionTypeList.Add(sysPermissionType);
                }
            }
            //采购商角色集
            var purchaserRoleList = respData.PurchaserRoleList;
            // Here only null is checked; an empty list just adds no roles.
            if(purchaserRoleList != null)
            {
                foreach(var item in purchaserRoleList)
                {
                    var roleVo = new PurchaserRoleVo();
                    roleVo.Id = item.Id;
                    roleVo.RoleName = item.RoleName;
                    roleVo.Description = item.Description;
                    // A missing Status becomes 1: null maps to 1, and a sent value such as 0 is
                    // kept.
                    roleVo.Status = item.Status ?? 1;
                    roleVo.AddTime = item.AddTime;
                    roleVo.LastUpdateTime = item.LastUpdateTime;
                    // Each role's permission types are built as new objects from the role's own
                    // nested data, so they are separate from the top-level SysPermissionTypeList
                    // even when their ids match.
                    roleVo.SysPermissionTypeList = new List<SysPermissionTypeVo>();
                    var roleSysPermissionTypeList = item.SysPermissionTypeList;
                    if(roleSysPermissionTypeList != null && roleSysPermissionTypeList.Count > 0)
                    {
                        foreach(var item2 in roleSysPermissionTypeList)
                        {
                            var sysPermissionType = new SysPermissionTypeVo();
                            sysPermissionType.Id = item2.Id;
                            sysPermissionType.Name = item2.Name;
                            sysPermissionType.AddTime = item2.AddTime;
                            sysPermissionType.LastUpdateTime = item2.LastUpdateTime;
                            sysPermissionType.SysPermissionList = new List<SysPermissionVo>();
                            var SysPermissionList = item2.SysPermissionList;
                            if(SysPermissionList != null && SysPermissionList.Count > 0)
                            {
                                // This mapping repeats the top-level one, so a field added to
                                // SysPermissionVo has to be copied in both places.
                                foreach(var item3 in SysPermissionList)
                                {
                                    var permissionVo = new SysPermissionVo();
                                    permissionVo.Id = item3.Id;
                                    permissionVo.PermsName = item3.PermsName;
                                    permissionVo.PermsValue = item3.PermsValue;
                                    permissionVo.PermsCode = item3.PermsCode;
                                    // Selected comes from this role's own nested data, so the same
                                    // permission id can carry different Selected values in
                                    // different roles.
                                    permissionVo.Selected = item3.Selected ?? 0;
                                    permissionVo.PermsTypeId = item3.PermsTypeId;
                                    permissionVo.AddTime = item3.AddTime;
                                    permissionVo.LastUpdateTime = item3.LastUpdateTime;
                                    sysPermissionType.SysPermissionList.Add(permissionVo);
                                }
                            }
                            roleVo.SysPermissionTypeList.Add(sysPermissionType);
                        }
                    }
                    purchaserRolePermissionVo.PurchaserRoleList.Add(roleVo);
                }
            }
            
            // The result holds two independent trees: all permission types, and each role with its
            // own copy of its permission types.
            return BizVo.Success(purchaserRolePermissionVo);
        }

        /// <summary>
        /// 只获取角色列表
        /// </summary>
        /// <returns>返回角色列表</returns>
        public BizVo<List<PurchaserRoleVo>> GetRoles()
        {
            // This returns the roles' flat fields only, and SysPermissionTypeList is not assigned
            // here.
            RemoteResponse<HttpRemote<List<PurchaserRoleRespRO>>> response = PurchaserRoleHttpService.ListRole();
            if (response == null)
            {
                return BizVo.Failure<List<PurchaserRoleVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            //检查http是否成功
            if (response.StatusCode != 200)
            {
                // Unlike GetRolePermissionList, this message leaves out the response Description.
                return BizVo.Failure<List<PurchaserRoleVo>>("服务器发生错了");
            }
            HttpRemote<List<PurchaserRoleRespRO>> httpRemote = response.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<PurchaserRoleVo>>("服务器发生错了,原因：无效数据");
            }
            //检查业务是否成功
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<PurchaserRoleVo>>(httpRemote.Code,httpRemote.Mistake);
            }
            // 把http映射转换为biz返回
            List<PurchaserRoleRespRO> respData = httpRemote.Data;
            List<PurchaserRoleVo> purchaserRoleList = new List<PurchaserRoleVo>();
            // Null Data still counts as success and returns an empty list rather than a failure.
            if(respData != null)
            {
                foreach (var item in respData)
                {
                    PurchaserRoleVo purchaserRoleVo = new PurchaserRoleVo();
                    purchaserRoleVo.Id = item.Id;
                    purchaserRoleVo.RoleName = item.RoleName;
                    purchaserRoleVo.Description = item.Description;
                    // Status uses the same default of 1 as GetRolePermissionList, so both methods
                    // report the same status for a role.
                    purchaserRoleVo.Status = item.Status ?? 1;
                    purchaserRoleVo.AddTime = item.AddTime;
                    purchaserRoleVo.LastUpdateTime = item.LastUpdateTime;
                    purchaserRoleList.Add(purchaserRoleVo);
                }
            }
            
            return BizVo.Success(purchaserRoleList);
        }

        /// <summary>
        /// 添加角色
        /// </summary>
        /// <param name="roleName">角色名称</param>
        /// <param name="permissionIdList">权限id列表</param>
        /// <returns>返回操作结果</returns>
        public BizVo AddRole(string roleName, List<string> permissionIdList)
        {
            // The enabled-function check runs first, and no request is sent when it fails.
            BizVo bizVo = GBiz.MemberCheckService.CheckEnabledFunction();
            if (!bizVo.Flag)
            {
                // Only the check's Mistake text is kept; the new failure is built from the message
                // alone.
                return BizVo.Failure(bizVo.Mistake);
            }
            //构建http请求
            RoleAddReqRO roleAddReqRO = new RoleAddReqRO();
            // roleName and permissionIdList go into the request as given, with no validation here.
            roleAddReqRO.RoleName = roleName;
            roleAddReqRO.PermissionIdList = permissionIdList;
            //请求http
            RemoteResponse<HttpRemote> response = PurchaserRoleHttpService.AddRole(roleAddReqRO);
            if (response == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            //检查http是否成功
            if (response.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            HttpRemote httpRemote = response.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            //检查业务是否成功
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }
            // Success carries no data, so callers that need the new role must fetch the roles
            // again.
            return BizVo.Success();
        }


        /// <summary>
        /// 更新角色
        /// </summary>
        /// <param name="roleId">角色id</param>
        /// <param name="roleName">角色名称</param>
        /// <param name="permissionIdList">权限id列表</param>
        /// <returns>返回操作结果</returns>
        public BizVo EditRole(string roleId, string roleName, List<string> permissionIdList)
        {
            //构建http请求
            RoleEditReqRO roleEditReqRO = new RoleEditReqRO();
            // Unlike AddRole, EditRole sends the request without the enabled-function check.
            roleEditReqRO.RoleId = roleId;
            roleEditReqRO.RoleName = roleName;
            roleEditReqRO.PermissionIdList = permissionIdList;
            //请求http
            RemoteResponse<HttpRemote> response = PurchaserRoleHttpService.EditRole(roleEditReqRO);
            if (response == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            //检查http是否成功
            if (response.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            HttpRemote httpRemote = response.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            //检查业务是否成功
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }
            return BizVo.Success();
        }

        /// <summary>
        /// 删除角色
        /// </summary>
        /// <param name="roleId">角色id</param>
        /// <returns>返回操作结果</returns>
        public BizVo DelRole(string roleId)
        {
            // roleId goes to the HTTP service exactly as received.
            RemoteResponse<HttpRemote> response = PurchaserRoleHttpService.DelRole(roleId);
            if (response == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            //检查http是否成功
            if (response.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            HttpRemote httpRemote = response.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            //检查业务是否成功
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }
            // Success means both the HTTP status and the business Code passed; nothing else from
            // the body is read.
            return BizVo.Success();
        }
    }
}
