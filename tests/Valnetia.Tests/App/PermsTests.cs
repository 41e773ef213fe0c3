/*
 * Checks the permission rule behind menu and button guards. After LocalSession.Init with LoginType
 * 1, any permission passes even with an empty list. With LoginType 2, HasPerms passes only when
 * the values asked for are among the PermissionLite values given to Init.
 */
using System.Collections.Generic;
using SeldaTro.Model.Lite;
using SeldaTro.Support;
using Valnetia.Support;
using Xunit;

namespace Valnetia.Tests.App
{
    /// <summary>
    /// 菜单、按钮前的权限检查（UI.CheckPerms 的规则）：主账号全有，员工只有登录时下发的权限
    /// </summary>
    [Collection("Server")]
    public class PermsTests
    {
        [Fact]
        public void PurchaserHasAllPermsAndStaffOnlyTheGivenOnes()
        {
            var perms = new List<PermissionLite> { new PermissionLite { PermsValue = "manage:stock" }, new PermissionLite { PermsValue = "report:profit" } };

            LocalSession.Init(new AuthUserLite { LoginType = 1 }, new PurchaserCompanyLite(), new List<PermissionLite>());
            Assert.True(UIHelper.HasPerms("manage:permission"));

            LocalSession.Init(new AuthUserLite { LoginType = 2 }, new PurchaserCompanyLite(), perms);
            Assert.True(UIHelper.HasPerms("manage:stock", "report:profit"));
            Assert.False(UIHelper.HasPerms("manage:product"));
            // One granted value plus one missing value still fails, so when several values are
            // passed, all of them are required.
            Assert.False(UIHelper.HasPerms("manage:stock", "manage:product"));
        }
    }
}
