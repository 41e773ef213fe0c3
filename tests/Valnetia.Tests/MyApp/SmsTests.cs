/*
 * Sends two group messages to contacts taken from the phone book and checks how SmsGroupService
 * lists and shows them. Receivers are built from the phone book simple list with FromType 1, and
 * the second send takes only the first receiver, so the list shows receiver counts of 1 and 2 with
 * the group sent second first. The detail of the earlier group returns its receivers in the order
 * they were sent.
 */
using System.Linq;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Tests.Server;
using Xunit;

namespace Valnetia.Tests.MyApp
{
    /// <summary>
    /// 短信群发：从通讯录选接收人、发送（只到后端替身）、列表、查看
    /// </summary>
    [Collection("Server")]
    public class SmsTests
    {
        private readonly ServerFixture _fixture;

        public SmsTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void GroupsAreSentToChosenReceiversListedAndViewed()
        {
            _fixture.SignIn();
            Assert.True(GBiz.PhoneBookService.AddPhoneBook(new PhoneBookVo { ContactName = "张三", ContactPhone = "13800000001" }).Flag);
            Assert.True(GBiz.PhoneBookService.AddPhoneBook(new PhoneBookVo { ContactName = "李四", ContactPhone = "13800000002" }).Flag);
            // Each phone book entry becomes a receiver with FromType 1.
            var receivers = GBiz.PhoneBookService.GetSimpleList(null).Data
                .Select(x => new SmsGroupReceiverVo { ReceiverName = x.ContactName, Phone = x.ContactPhone, FromType = 1 }).ToList();

            var sms = GBiz.SmsGroupService;
            Assert.True(sms.SendSms("周六停收一天", receivers).Flag);
            Assert.True(sms.SendSms("苹果收购价上调", receivers.Take(1).ToList()).Flag);
            // These arguments return both groups.
            var groups = sms.GetAllByPage(null, null, 0, null).Data;
            Assert.Equal(new[] { "苹果收购价上调", "周六停收一天" }, groups.Select(x => x.Content));
            Assert.Equal(new[] { 1, 2 }, groups.Select(x => x.TotalSenderCount.GetValueOrDefault()));

            // groups[1] is the first send, the one to both receivers.
            var detail = sms.GetDetail(groups[1].Id.Value).Data;
            Assert.Equal("周六停收一天", detail.Content);
            Assert.Equal(receivers.Select(x => x.Phone), detail.SmsGroupReceiverList.Select(x => x.Phone));
            Assert.Equal(receivers.Select(x => x.ReceiverName), detail.SmsGroupReceiverList.Select(x => x.ReceiverName));
        }
    }
}
