/*
 * Tests the personal-centre pages against the shared test server, calling GBiz services in the
 * same order the pages do. Each test signs in fresh accounts through the fixture. It then checks
 * the Flag, Mistake or Data of each result. The signed-in account lives in LocalSession, and both
 * SignIn and Login replace it, so each step acts on whichever account signed in last. SMS codes
 * are not typed in. SmsCode reads them back from the fixture's server after the matching Send…Code
 * call.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Tests.Server;
using Xunit;

namespace Valnetia.Tests.Profile
{
    /// <summary>
    /// 个人中心（ProfileMasterPage）的各个作业，按页面调用服务的顺序
    /// </summary>
    [Collection("Server")]
    public class ProfileJobTests
    {
        /// <summary>
        /// Shared by every class in the "Server" collection and injected by xUnit through the
        /// constructor, so tests in that collection run one after another against one server.
        /// </summary>
        private readonly ServerFixture _fixture;

        public ProfileJobTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Returns the code the fixture's server holds for the phone, so it must come after the
        /// Send…Code call for that same phone.
        /// </summary>
        private string SmsCode(string phone) => _fixture.Server.SmsCode(phone);

        /// <summary>
        /// ProfileBaseInfoPage 保存后读回（只改本账号）；ProfileMasterPage 上传并更换头像；ProfileContactMePage 带图反馈
        /// </summary>
        [Fact]
        public void BaseInfoAndAvatarAreSavedForTheSignedInAccountOnly()
        {
            var other = _fixture.SignIn();
            // The second SignIn leaves the session on this account, so every save below goes to
            // it; `other` is only used at the end to prove isolation.
            var phone = _fixture.SignIn();
            var purchaser = GBiz.PurchaserService;
            var info = new PurchaserVo { Nickname = "老张", Phone = phone, Gender = 1, Region = "330000/330100/330102", Address = "一号路", Description = "收苹果" };
            Assert.True(purchaser.SaveBaseInfo(info).Flag);
            var saved = purchaser.BaseInfo().Data;
            // Comparing arrays checks all four saved fields in one assertion and shows every field
            // on failure.
            Assert.Equal(new object[] { "老张", 1, "330000/330100/330102", "一号路" }, new object[] { saved.Nickname, saved.Gender, saved.Region, saved.Address });
            // Saving an empty address must clear the stored value rather than be treated as
            // "unchanged".
            info.Address = "";
            Assert.True(purchaser.SaveBaseInfo(info).Flag);
            Assert.Equal("", purchaser.BaseInfo().Data.Address);

            var file = Path.Combine(_fixture.DataDir, "avatar.png");
            // A few bytes are enough for Upload to have a real file; the content itself is not
            // checked.
            File.WriteAllBytes(file, new byte[] { 0x89, 0x50, 0x4E, 0x47, 9 });
            var link = GBiz.ImageService.Upload(file);
            Assert.True(purchaser.ChangeAvatar(link.Data).Flag);
            // ChangeAvatar also updates the session's avatar, which the master page shows.
            Assert.Equal(link.Data, LocalSession.Avatar);
            // 基本资料不带头像：保存后头像还在
            Assert.True(purchaser.SaveBaseInfo(info).Flag);
            Assert.Equal(link.Data, purchaser.BaseInfo().Data.Avatar);
            Assert.True(purchaser.SaveFeedback("13900000000", "希望增加导出", new List<string> { link.Data }).Flag);

            // SignIn without a password uses "pw"; passwords are AES-encoded before Login, as on
            // the pages.
            Assert.True(GBiz.AuthorityService.Login(other, AESUtils.EncodeAES("pw")).Flag);
            // The other account's nickname is still null, so the earlier saves touched only the
            // account that was signed in.
            Assert.Null(purchaser.BaseInfo().Data.Nickname);
        }

        /// <summary>
        /// ProfileLoginPasswordDialog：验证码发到账号手机，两次密码不一致被拒，改后旧密码不能登录
        /// </summary>
        [Fact]
        public void PasswordIsChangedWithTheCode()
        {
            var phone = _fixture.SignIn("old");
            var auth = GBiz.AuthorityService;
            // LocalSession.Username is the phone just signed in, so SmsCode(phone) finds this
            // code.
            Assert.True(auth.SendEditPasswordCode(LocalSession.Username).Flag);
            var refused = GBiz.PurchaserService.EditPassword(SmsCode(phone), AESUtils.EncodeAES("new"), AESUtils.EncodeAES("other"));
            Assert.Equal("两次密码输入不一致", refused.Mistake);

            // 改正密码后用同一个验证码重试
            var changed = GBiz.PurchaserService.EditPassword(SmsCode(phone), AESUtils.EncodeAES("new"), AESUtils.EncodeAES("new"));
            Assert.True(changed.Flag, changed.Mistake);
            // A successful change reports when it happened.
            Assert.NotNull(changed.Data.ChangeTime);
            Assert.False(auth.Login(phone, AESUtils.EncodeAES("old")).Flag);
            Assert.True(auth.Login(phone, AESUtils.EncodeAES("new")).Flag);
        }

        /// <summary>
        /// ProfileChangePhoneDialog：旧、新手机号各一个验证码；换成已注册的手机号被拒；换后用新手机号登录
        /// </summary>
        [Fact]
        public void PhoneIsChangedWithBothCodes()
        {
            // Registered first so that its number is already taken when the current account tries
            // to switch to it.
            var taken = _fixture.SignIn();
            var phone = _fixture.SignIn();
            var auth = GBiz.AuthorityService;
            Assert.True(auth.SendEditPhoneCode(LocalSession.AuthUser.PurchaserUsername).Flag);
            // The old-phone code is captured now, before the next send goes to a different phone.
            var oldCode = SmsCode(phone);
            Assert.True(auth.SendEditPhoneCode(taken).Flag);
            // Both codes are valid, yet the change is refused because the target number belongs to
            // `taken`.
            Assert.Equal("该手机号已注册", GBiz.PurchaserService.EditPhone(oldCode, taken, SmsCode(taken)).Mistake);

            var newPhone = _fixture.NewPhone();
            // Fresh codes for both phones are requested before the successful attempt instead of
            // reusing the refused pair.
            Assert.True(auth.SendEditPhoneCode(phone).Flag);
            oldCode = SmsCode(phone);
            Assert.True(auth.SendEditPhoneCode(newPhone).Flag);
            var changed = GBiz.PurchaserService.EditPhone(oldCode, newPhone, SmsCode(newPhone));
            Assert.True(changed.Flag, changed.Mistake);
            // The password stays "pw"; only the login name moves to the new phone.
            Assert.True(auth.Login(newPhone, AESUtils.EncodeAES("pw")).Flag);
            Assert.Equal(newPhone, LocalSession.Username);
        }

        /// <summary>
        /// ProfileLoginLogPage：每次登录一条日志，新的在前，按页取（设备选项来自常量）
        /// </summary>
        [Fact]
        public void LoginLogListsEachSignInPageByPage()
        {
            // SignIn itself logs in once, so with the two logins below there are three log
            // entries: page 1 of size 2 holds two, page 2 holds one.
            var phone = _fixture.SignIn();
            Assert.True(GBiz.AuthorityService.Login(phone, AESUtils.EncodeAES("pw")).Flag);
            Assert.True(GBiz.AuthorityService.Login(phone, AESUtils.EncodeAES("pw")).Flag);
            // Under the first device option's value all three entries are found.
            var device = System.Convert.ToInt32(GBiz.DataConstantService.GetLoginDevices()[0].DataValue);
            var today = DateUtils.ToDayCharYmh();

            var first = GBiz.PurchaserService.LoginLog(device, today, today, 1, 2);
            Assert.True(first.Flag, first.Mistake);
            Assert.Equal(2, first.Data.Count);
            // Ids are strings, so they are parsed to compare them; newest first means descending
            // ids.
            Assert.True(long.Parse(first.Data[0].Id) > long.Parse(first.Data[1].Id));
            Assert.Single(GBiz.PurchaserService.LoginLog(device, today, today, 2, 2).Data);
            // 按设备（手机APP）、按日期范围筛选
            var phoneApp = System.Convert.ToInt32(GBiz.DataConstantService.GetLoginDevices()[2].DataValue);
            // With the third device option the list is empty.
            Assert.Empty(GBiz.PurchaserService.LoginLog(phoneApp, today, today, 1, 10).Data);
            // A range in the past excludes today's entries.
            Assert.Empty(GBiz.PurchaserService.LoginLog(device, "2000-01-01", "2000-01-02", 1, 10).Data);
        }

        /// <summary>
        /// ProfileOpenMemberDialog 列出会员产品并生成支付单，ProfilePayQrCodeDialog 查询到的始终是未支付（会员保持未付费）；
        /// ProfileMemberBuyOrderPage 没有会员订单
        /// </summary>
        [Fact]
        public void MembershipCannotBePaidAgainstTheStandIn()
        {
            _fixture.SignIn();
            var purchaser = GBiz.PurchaserService;
            // Takes the second product, so the list must hold at least two.
            var product = purchaser.ListMemberProduct().Data[1];
            var order = purchaser.CreateMemberPayOrder(product.Id).Data;
            // The pay order copies the product's name, sale price and saving price.
            Assert.Equal(new object[] { product.Name, product.SalePrice, product.SavePrice }, new object[] { order.MemberProductName, order.SalePrice, order.SavePrice });
            // The payment link points at the test server.
            Assert.StartsWith(_fixture.Server.Address, order.PayUrl);
            // Status 0 is the unpaid state the summary above describes.
            Assert.Equal(0, purchaser.CheckMemberOrderStatus(order.Id).Data);
            Assert.Equal("会员产品不存在", purchaser.CreateMemberPayOrder("0").Mistake);
            // No member orders exist, and the session still shows a non-member.
            Assert.Empty(purchaser.ListMemberOrder(1, 30).Data);
            Assert.False(LocalSession.IsMember);
        }
    }
}
