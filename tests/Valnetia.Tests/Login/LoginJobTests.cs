/*
 * Exercises the login window's service calls in the order its pages make them, against the shared
 * test server. The server's SmsCode helper gives the code sent to a phone. The tests cover code
 * login with first-time registration and the remembered accounts, scan login that waits until the
 * server confirms a ticket, moving an account to a new phone number, and unlocking the lock
 * screen. Each successful login replaces LocalSession, so asserting Username shows which account
 * the last call left signed in.
 */
using System.Linq;
using SeldaTro.Service;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Tests.Server;
using Xunit;

namespace Valnetia.Tests.Login
{
    /// <summary>
    /// 登录窗口的各个作业（按页面调用服务的顺序）
    /// </summary>
    [Collection("Server")]
    public class LoginJobTests
    {
        private readonly ServerFixture _fixture;

        private static AuthorityService Auth => GBiz.AuthorityService;

        public LoginJobTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        private string SmsCode(string phone) => _fixture.Server.SmsCode(phone);

        /// <summary>
        /// CodeLoginPage：新手机号先到 RegisterPasswordPage 设密码，之后两个账号先后用验证码登录，记住最后一个
        /// </summary>
        [Fact]
        public void SignsInWithPhoneCode()
        {
            var phone = _fixture.NewPhone();
            Assert.True(Auth.SendLoginValidCode(phone).Flag);
            // A wrong code is refused with a message before the real code is tried.
            Assert.Equal("验证码错误", Auth.LoginByCode(phone, "0").Mistake);
            var unregistered = Auth.LoginByCode(phone, SmsCode(phone));
            Assert.True(unregistered.Flag, unregistered.Mistake);
            // An unregistered phone gets Flag true but NeedRegister 1, plus a RegisterTicket that
            // the password step consumes.
            Assert.Equal(1, unregistered.Data.NeedRegister);
            // Registration takes the DES-encrypted password twice, whereas Login and
            // CheckValidLogin take AESUtils.EncodeAES.
            var password = DESUtils.EncryptDES("pw", "CHANGEME");
            Assert.True(Auth.RegisterPassword(unregistered.Data.RegisterTicket, password, password).Flag);
            // After registration the phone counts as registered.
            Assert.Equal("该手机号已注册", Auth.SendRegisterCode(phone).Mistake);

            var other = _fixture.SignIn();
            // Both accounts are remembered in turn.
            foreach (var account in new[] { other, phone })
            {
                Assert.True(Auth.SendLoginValidCode(account).Flag);
                var login = Auth.LoginByCode(account, SmsCode(account));
                Assert.True(login.Flag, login.Mistake);
                // Adding the two flags checks in one assert that neither registration nor device
                // verification is needed.
                Assert.Equal(0, login.Data.NeedRegister + login.Data.NeedDeviceVerify);
                Assert.Equal(account, LocalSession.Username);
                Auth.RememberAccount(account);
            }
            // Only the last remembered account is kept.
            Assert.Equal(phone, Auth.GetRememberAccounts().Single().AccountName);
        }

        /// <summary>
        /// ScanCodeLoginPage：二维码在手机上确认前只是等待，确认后登录的是确认的账号，票证只能用一次
        /// </summary>
        [Fact]
        public void SignsInByScanOnceConfirmed()
        {
            var phone = _fixture.SignIn();
            var other = _fixture.SignIn();
            // The ticket is requested while other is signed in, because SignIn for other ran last.
            var ticket = Auth.ScanLoginCode();
            Assert.True(ticket.Flag, ticket.Mistake);

            var waiting = Auth.LoginByScan(ticket.Data);
            Assert.True(waiting.Flag, waiting.Mistake);
            Assert.Equal(0, waiting.Data.ScanLoginStatus);
            // An unconfirmed ticket polls with status 0 and leaves the current session (other) as
            // it was.
            Assert.Equal(other, LocalSession.Username);

            // The server confirms the ticket for phone, so the next poll signs in as phone, not as
            // the account that asked for the ticket.
            _fixture.Server.ConfirmScan(ticket.Data, phone);
            var confirmed = Auth.LoginByScan(ticket.Data);
            Assert.Equal(1, confirmed.Data.ScanLoginStatus);
            Assert.Equal(0, confirmed.Data.NeedDeviceVerify);
            Assert.Equal(phone, LocalSession.Username);
            // A third poll with the used ticket is refused.
            Assert.False(Auth.LoginByScan(ticket.Data).Flag);
        }

        /// <summary>
        /// FindUsernamePage → FindNewUsernamePage：账号换到新手机号，已注册的手机号不行
        /// </summary>
        [Fact]
        public void FindsTheUsernameAndMovesItToANewPhone()
        {
            var phone = _fixture.SignIn("pw");
            var taken = _fixture.SignIn("pw");
            // Phone logs back in because SignIn for taken left taken's session active, and the
            // 8558 check below has to run in phone's session.
            Assert.True(Auth.Login(phone, AESUtils.EncodeAES("pw")).Flag);
            Assert.Equal("该手机号未注册", Auth.FindUsername(_fixture.NewPhone(), "0").Mistake);
            Assert.True(Auth.SendFindUsernameCode(phone).Flag);
            var ticket = Auth.FindUsername(phone, SmsCode(phone));
            Assert.True(ticket.Flag, ticket.Mistake);

            Assert.True(Auth.SendFindNewUsernameCode(taken).Flag);
            // The new number must be unregistered, so taken is refused even with a valid code.
            Assert.Equal("该手机号已注册", Auth.FindNewUsername(ticket.Data, taken, SmsCode(taken)).Mistake);
            var newPhone = _fixture.NewPhone();
            Assert.True(Auth.SendFindNewUsernameCode(newPhone).Flag);
            Assert.True(Auth.FindNewUsername(ticket.Data, newPhone, SmsCode(newPhone)).Flag);
            // 登录着的会话此后收到 8558（OtherChangePhoneAlertDialogHandler 弹出重新登录）
            Assert.Equal(8558, GBiz.PurchaserService.CheckSingleLogin().Code);

            // The password moves with the account: the old number no longer logs in, and the new
            // one does.
            Assert.False(Auth.Login(phone, AESUtils.EncodeAES("pw")).Flag);
            Assert.True(Auth.Login(newPhone, AESUtils.EncodeAES("pw")).Flag);
            Assert.Equal(newPhone, LocalSession.Username);
        }

        /// <summary>
        /// LockScreenDialog：用登录的密码（与密码登录页同样加密）解锁，错的密码不行
        /// </summary>
        [Fact]
        public void LockScreenUnlocksWithThePassword()
        {
            var phone = _fixture.SignIn("lock-pw");
            Assert.Equal(phone, LocalSession.Username);
            // CheckValidLogin checks against the signed-in account's password, encoded the same
            // way as for Login.
            Assert.Equal("密码错误", Auth.CheckValidLogin(AESUtils.EncodeAES("guess")).Mistake);
            Assert.True(Auth.CheckValidLogin(AESUtils.EncodeAES("lock-pw")).Flag);
        }
    }
}
