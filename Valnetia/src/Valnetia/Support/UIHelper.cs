/*
 * HandleRemoteResult forwards to UI.HandleRemoteResult unchanged, so either entry point runs the
 * same handler chain. HasPerms decides from the login state held in LocalSession.
 */
using System.Collections.Generic;
using System.Linq;
using SeldaTro.Model.Vo;
using SeldaTro.Support;

namespace Valnetia.Support
{
    /// <summary>
    /// 界面辅助（不含界面类型的字段，规则可在没有 WPF 的地方调用）
    /// </summary>
    public static class UIHelper
    {
        /// <summary>
        /// 处理远程结果：失败时交给 UI 的Handler链（弹出对应对话框或显示错误信息）并返回true，成功时返回false
        /// </summary>
        public static bool HandleRemoteResult(BizRemoteVo bizRemoteVo)
        {
            return UI.HandleRemoteResult(bizRemoteVo);
        }

        /// <summary>
        /// 登录用户是否有全部这些权限：主账号拥有全部权限，员工按登录时下发的权限；未登录时没有权限
        /// </summary>
        public static bool HasPerms(params string[] perms)
        {
            // With no logged-in user, the check fails for every permission list, including an
            // empty one.
            if (LocalSession.AuthUser == null)
            {
                return false;
            }
            // A purchaser passes every check without the permission list being read.
            if (LocalSession.IsPurchaser)
            {
                return true;
            }
            // Duplicate PermsValue entries collapse in the set. For example, with owned {a, b}:
            // perms {a} gives true, and perms {a, c} gives false. An empty perms array gives true,
            // because All over no items is true.
            var owned = new HashSet<string>(LocalSession.Permissions.Select(x => x.PermsValue));
            return perms.All(owned.Contains);
        }
    }
}
