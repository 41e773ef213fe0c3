/*
 * Drives sign-up, password login, device verification, password recovery and single-login checks
 * through GBiz.AuthorityService against the shared in-process server. SMS codes are read back from
 * the fixture's server. Each test starts from a new phone number, and LocalSession shows which
 * account the client is signed in as after each step. Some steps call AuthorityHttpService
 * directly with another DeviceId to act as a second device, so the client's own session can be
 * seen reacting to a login or password change made elsewhere.
 */
using SeldaTro.Model.Remote.Auth;
using SeldaTro.Service;
using SeldaTro.Support;
using SeldaTro.Utils;
using Xunit;

namespace Valnetia.Tests.Server
{
    [Collection("Server")]
    public class AuthorityTests
    {
        private readonly ServerFixture _fixture;

        private static AuthorityService Auth => GBiz.AuthorityService;

        public AuthorityTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void RegistersAndSignsInWithPassword()
        {
            var phone = _fixture.NewPhone();
            Assert.True(Auth.SendRegisterCode(phone).Flag);
            // The code the server generated for this phone is read from the fixture; the ticket
            // returned here is what RegisterPassword takes.
            var ticket = Auth.Register(phone, _fixture.Server.SmsCode(phone));
            Assert.True(ticket.Flag, ticket.Mistake);
            // The password and its confirmation go DES-encrypted as on the registration page,
            // while Login below takes the AES form.
            Assert.True(Auth.RegisterPassword(ticket.Data, DESUtils.EncryptDES("secret", "CHANGEME"), DESUtils.EncryptDES("secret", "CHANGEME")).Flag);

            var wrong = Auth.Login(phone, AESUtils.EncodeAES("guess"));
            Assert.False(wrong.Flag);
            Assert.Equal("账号或密码错误", wrong.Mistake);

            Assert.True(Auth.Login(phone, AESUtils.EncodeAES("secret")).Flag);
            Assert.Equal(phone, LocalSession.Username);
            Assert.Equal(Enums.MemberEnum.MemberTypeEnum.Member, LocalSession.MemberType);
            // The company saved after the first login shows in LocalSession only after the second
            // login.
            Assert.True(GBiz.PurchaserCompanyService.Save("青山果蔬", phone, "张三", "浙江", "一号路", null, null).Flag);
            Assert.True(Auth.Login(phone, AESUtils.EncodeAES("secret")).Flag);
            Assert.Equal("青山果蔬", LocalSession.Company.CompanyName);
        }

        [Fact]
        public void NewDeviceNeedsVerification()
        {
            var phone = _fixture.NewPhone();
            Assert.True(Auth.SendRegisterCode(phone).Flag);
            var ticket = Auth.Register(phone, _fixture.Server.SmsCode(phone)).Data;
            var remote = GBiz.GetService<AuthorityHttpService>();
            // The password is set straight through the HTTP interface with another DeviceId, so
            // the first login from this client must ask for device verification.
            remote.RegisterPassword(new RegisterPasswordReqRO { Ticket = ticket, Password = DESUtils.EncryptDES("pw", "CHANGEME"), ConfirmPassword = DESUtils.EncryptDES("pw", "CHANGEME"), DeviceId = "another-machine" });

            var first = Auth.Login(phone, AESUtils.EncodeAES("pw"));
            Assert.Equal(1, first.Data.NeedDeviceVerify);
            // While verification is pending the session is not switched to this phone.
            Assert.NotEqual(phone, LocalSession.Username);
            Assert.True(Auth.SendDeviceVerifyValidCode(first.Data.DeviceVerifyPhone).Flag);
            var verified = Auth.LoginDeviceVerifyCode(first.Data.DeviceVerifyTicket, phone, _fixture.Server.SmsCode(phone));
            Assert.True(verified.Flag, verified.Mistake);
            Assert.Equal(phone, LocalSession.Username);
            // After verification the same device logs in without being asked again.
            Assert.Equal(0, Auth.Login(phone, AESUtils.EncodeAES("pw")).Data.NeedDeviceVerify);
        }

        [Fact]
        public void FindingThePasswordChangesIt()
        {
            // The fixture signs in with "old", so the old password works until the reset below.
            var phone = _fixture.SignIn("old");
            Assert.True(Auth.SendEditPasswordCode(phone).Flag);
            var ticket = Auth.FindPassword(phone, _fixture.Server.SmsCode(phone));
            Assert.True(ticket.Flag, ticket.Mistake);
            Assert.True(Auth.FindNewPassword(ticket.Data, DESUtils.EncryptDES("new", "YOUR_KEY"), DESUtils.EncryptDES("new", "YOUR_KEY")).Flag);
            // 登录着的会话此后收到 8557（OtherChangePasswordAlertDialogHandler 弹出重新登录）
            Assert.Equal(8557, GBiz.PurchaserService.CheckSingleLogin().Code);
            // After the reset the old password is refused and the new one is accepted.
            Assert.False(Auth.Login(phone, AESUtils.EncodeAES("old")).Flag);
            Assert.True(Auth.Login(phone, AESUtils.EncodeAES("new")).Flag);
        }

        [Fact]
        public void SignInElsewhereIsReported()
        {
            var phone = _fixture.SignIn();
            Assert.Equal(0, GBiz.PurchaserService.CheckSingleLogin().Data.Status);
            // Logging in by SMS code from another DeviceId makes this client's session the older
            // one.
            GBiz.GetService<AuthorityHttpService>().LoginPhone(new LoginPhoneReqRO { Phone = phone, LoginCode = SendLoginCode(phone), DeviceId = "another-machine" });
            // 被另一台设备上较新的登录挤下线：8556（OtherLoginSuggestDialogHandler）
            Assert.Equal(8556, GBiz.PurchaserService.CheckSingleLogin().Code);
            // 在本机重新登录：另一台设备上的会话仍有效，提醒它的登录时间
            Assert.True(Auth.Login(phone, AESUtils.EncodeAES("pw")).Flag);
            var single = GBiz.PurchaserService.CheckSingleLogin().Data;
            Assert.Equal(1, single.Status);
            Assert.NotNull(single.LoginTime);
        }

        /// <summary>
        /// Asks the server for a login code and returns the code it generated for that phone.
        /// </summary>
        private string SendLoginCode(string phone)
        {
            Assert.True(Auth.SendLoginValidCode(phone).Flag);
            return _fixture.Server.SmsCode(phone);
        }
    }
}
