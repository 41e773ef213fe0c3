/*
 * Covers role and staff management and how it carries into staff login, plus the tick-box rules of
 * the role editor's view models. The first test needs a paid account: adding a role fails for an
 * ordinary member, so the server marks the account paid and the owner logs in again before
 * managing roles and staff. A staff member then logs in by phone and password, and LocalSession
 * carries the role's permission ids. The second test builds the view models in memory and does no
 * sign-in.
 */
using System.Collections.Generic;
using System.Linq;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Tests.Server;
using Valnetia.ViewModels.Manage.Permission;
using Xunit;

namespace Valnetia.Tests.Manage
{
    /// <summary>
    /// 角色与权限（PermissionMainPage）、员工（StafferMainPage）：员工用工号和密码登录，带上角色的权限
    /// </summary>
    [Collection("Server")]
    public class StaffTests
    {
        private readonly ServerFixture _fixture;

        public StaffTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void RolesAndStaffAreManagedAndTheStaffSignsInWithTheRole()
        {
            var phone = _fixture.SignIn();
            var roles = GBiz.PurchaserRoleService;
            Assert.Equal("普通会员没有权限使用", roles.AddRole("收银", new List<string> { "1" }).Mistake);
            _fixture.Server.MakePaid(phone, 30);
            // The owner logs in again after the paid period is set, and the role call that failed
            // above then succeeds.
            Assert.True(GBiz.AuthorityService.Login(phone, AESUtils.EncodeAES("pw")).Flag);
            Assert.True(roles.GetRolePermissionList().Flag);
            Assert.True(roles.AddRole("收银", new List<string> { "1", "2" }).Flag);
            Assert.True(roles.AddRole("仓管", new List<string> { "3" }).Flag);
            var cashier = roles.GetRoles().Data.Single(r => r.RoleName == "收银");
            // Editing renames the role and replaces its permissions with 1, 2 and 4, which the
            // staff login below must carry.
            Assert.True(roles.EditRole(cashier.Id, "收银员", new List<string> { "1", "2", "4" }).Flag);
            // Roles are listed newest first, and the renamed role keeps its place.
            Assert.Equal(new[] { "仓管", "收银员" }, roles.GetRoles().Data.Select(r => r.RoleName));

            var staff = GBiz.PurchaserStaffService;
            Assert.True(staff.AddStaffer(new PurchaserStaffVo { StaffName = "小周", StaffCode = "1001", RoleId = cashier.Id, Password = "abc12345", ConfrimPassword = "abc12345", Status = 1 }).Flag);
            Assert.True(staff.AddStaffer(new PurchaserStaffVo { StaffName = "小吴", StaffCode = "1002", StaffPhone = "13800000006", RoleId = cashier.Id, Password = "xyz12345", ConfrimPassword = "xyz12345", Status = 1 }).Flag);
            var zhou = staff.GetAllPage("小周").Data.Single();
            Assert.Equal(2, staff.GetAllPage(null).Data.Count);

            var detail = staff.GetStafferDetail(zhou.Id).Data;
            detail.StaffPhone = "13800000007";
            Assert.True(staff.EditStaffer(detail).Flag);
            // 小吴 is deleted, leaving 小周 as the only staff member.
            Assert.True(staff.RemoveStaffer(staff.GetAllPage("小吴").Data.Single().Id).Flag);

            // Code 1001 belongs to 小周, so 小吴's password is refused.
            Assert.False(GBiz.AuthorityService.Login("1001", AESUtils.EncodeAES("xyz12345")).Flag);
            // 小周 logs in with the phone set by the edit and gets the edited role's permissions,
            // not the purchaser's full rights.
            Assert.True(GBiz.AuthorityService.Login("13800000007", AESUtils.EncodeAES("abc12345")).Flag);
            Assert.False(LocalSession.IsPurchaser);
            Assert.Equal(new[] { "1", "2", "4" }, LocalSession.Permissions.Select(p => p.Id));

            // The owner logs back in before deleting a role, because the staff session is not the
            // purchaser.
            Assert.True(GBiz.AuthorityService.Login(phone, AESUtils.EncodeAES("pw")).Flag);
            Assert.True(roles.DelRole(roles.GetRoles().Data.Single(r => r.RoleName == "仓管").Id).Flag);
            Assert.Equal("收银员", roles.GetRoles().Data.Single().RoleName);
        }

        /// <summary>
        /// 编辑角色（PermissionMainPage 照角色建起类型与权限，先勾选再加入）：类型在其权限全部勾选时才勾选，全选在类型全部勾选时才勾选
        /// </summary>
        [Fact]
        public void ATypeIsTickedOnlyWhenAllItsPermissionsAre()
        {
            // The editor is built by hand with two types: the first has both permissions ticked,
            // the second only one of its two.
            var role = new PermissionRoleEditPartsViewModel();
            foreach (var ticks in new[] { new[] { true, true }, new[] { true, false } })
            {
                var type = new PermsTypePartsViewModel(role);
                foreach (var tick in ticks)
                {
                    type.Permissions.Add(new PermsPartsViewModel(type) { IsSelected = tick });
                }
                role.PermissionTypes.Add(type);
            }
            Assert.Equal(new[] { true, false }, role.PermissionTypes.Select(t => t.IsSelected));
            // Select-all stays unticked because the second type is not ticked.
            Assert.False(role.IsAllSelected);

            // Ticking the last permission ticks its type, which in turn ticks select-all.
            role.PermissionTypes[1].Permissions[1].IsSelected = true;
            Assert.True(role.IsAllSelected);
        }
    }
}
