/*
 * Checks the membership status and the session checks the main window runs after start-up. It uses
 * the test server's MakePaid to move the signed-in account's paid period between calls.
 */
using SeldaTro.Support;
using Valnetia.Tests.Server;
using Xunit;

namespace Valnetia.Tests.Home
{
    /// <summary>
    /// MainWindow 启动后的检查：会员（MemberExpireDialog、ProfileOpenMemberDialog）与重新登录
    /// </summary>
    [Collection("Server")]
    public class MainWindowCheckTests
    {
        private readonly ServerFixture _fixture;

        public MainWindowCheckTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// 新账号没有付费期（Exceed 0：开通会员）；付费将到期（剩不到30天）；已过期（Exceed 2）
        /// </summary>
        [Fact]
        public void MemberCheckFollowsThePaidPeriod()
        {
            var phone = _fixture.SignIn();
            Assert.Equal(0, GBiz.CommonService.CheckMemberInfo().Data.Exceed);

            // Ten paid days falls inside the under-30-days window, so Exceed turns 1 and RemainDay
            // stays below 30.
            _fixture.Server.MakePaid(phone, 10);
            var soon = GBiz.CommonService.CheckMemberInfo().Data;
            Assert.Equal(1, soon.Exceed);
            Assert.True(soon.RemainDay < 30);

            // With -1 the paid period counts as expired, so Exceed is 2 and an end time is
            // reported.
            _fixture.Server.MakePaid(phone, -1);
            var expired = GBiz.CommonService.CheckMemberInfo().Data;
            Assert.Equal(2, expired.Exceed);
            Assert.NotNull(expired.EffectiveEndTime);
        }

        /// <summary>
        /// RefreshLoginSession 重新登录取回同一账号；退出后会话失效（8555）
        /// </summary>
        [Fact]
        public void ReLoginKeepsTheSessionUntilLogout()
        {
            var phone = _fixture.SignIn();
            Assert.True(GBiz.AuthorityService.ReLogin().Flag);
            // Re-login keeps the same account in LocalSession.
            Assert.Equal(phone, LocalSession.Username);

            Assert.True(GBiz.AuthorityService.Logout().Flag);
            // Once logged out, re-login fails with code 8555 rather than silently signing in
            // again.
            Assert.Equal(8555, GBiz.AuthorityService.ReLogin().Code);
        }
    }
}
