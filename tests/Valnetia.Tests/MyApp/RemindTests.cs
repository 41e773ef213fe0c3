/*
 * Tests the reminder service behind the reminder list, the calendar and the dialogs. Reminders are
 * added with content, a time string and a level, read back for a month either paged or as a month
 * list, edited, marked done and removed, and the level last used is kept in the data config. The
 * calendar test does not sign in and checks the six-week grid built around a given date, including
 * day names.
 */
using System;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Tests.Server;
using Xunit;

namespace Valnetia.Tests.MyApp
{
    /// <summary>
    /// 日程提醒：列表页、日历页与各对话框调用的 RemindService
    /// </summary>
    [Collection("Server")]
    public class RemindTests
    {
        private readonly ServerFixture _fixture;

        public RemindTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void RemindersAreAddedListedEditedDoneAndDeleted()
        {
            _fixture.SignIn();
            var reminds = GBiz.RemindService;
            // Content of only a space is rejected.
            Assert.Equal("代办内容不能为空", reminds.AddRemind(new RemindVo { Content = " ", RegTime = "2024-05-01 09:00" }).Mistake);
            Assert.True(reminds.AddRemind(new RemindVo { Content = "给张三回电话", RegTime = "2024-05-01 09:00", RemindLevel = 3 }).Flag);
            Assert.True(reminds.AddRemind(new RemindVo { Content = "交电费", RegTime = "2024-05-02 10:30", RemindLevel = 2 }).Flag);
            // With -1 in both filter positions, both reminders of the month are returned.
            Assert.Equal(2, reminds.GetAllByPage("2024-05", -1, -1, 1, 30).Data.Count);
            var month = reminds.GetAllByMonth("2024-05", -1, -1).Data;
            Assert.Equal(2, month.Count);

            // month[1] is the first reminder added, the level-3 one, so the month list puts it
            // second.
            var remind = reminds.GetDetail(month[1].Id).Data;
            Assert.Equal("给张三回电话", remind.Content);
            Assert.Equal(3, remind.RemindLevel);
            remind.Content = "给李四回电话";
            remind.RegTime = "2024-05-03 08:00";
            Assert.True(reminds.EditRemind(remind).Flag);
            // The time comes back in the same string format it was saved in.
            Assert.Equal("2024-05-03 08:00", reminds.GetDetail(remind.Id).Data.RegTime);

            Assert.True(reminds.Done(remind.Id).Flag);
            Assert.True(reminds.Remove(remind.Id).Flag);
            // Called with only the month, the paged list now starts with the other reminder.
            Assert.Equal("交电费", reminds.GetDetail(reminds.GetAllByPage("2024-05").Data[0].Id).Data.Content);
            // Detail of a removed reminder fails instead of returning data.
            Assert.False(reminds.GetDetail(remind.Id).Flag);
        }

        [Fact]
        public void ReminderNeedsATimeAndRemembersTheLevelUsed()
        {
            _fixture.SignIn();
            // A reminder without a time is rejected.
            Assert.Equal("登记时间不能为空", GBiz.RemindService.AddRemind(new RemindVo { Content = "进货" }).Mistake);
            Assert.True(GBiz.RemindService.AddRemind(new RemindVo { Content = "进货", RegTime = "2024-06-01 07:00", RemindLevel = 4 }).Flag);
            // After adding at level 4, the config key holds the level as the string "4".
            Assert.Equal("4", GBiz.DataConfigService.GetDataConfigValue("UsedRemindLevel"));
        }

        [Fact]
        public void CalendarShowsSixWeeksFromTheMondayBeforeTheFirst()
        {
            // The given month starts on a Wednesday, so the grid begins two days earlier on the
            // Monday of the previous month and, six weeks of seven days later, ends 41 days after
            // that on a Sunday.
            var weeks = GBiz.RemindService.GetDayListByMonth(new DateTime(2024, 5, 20)).Data;
            Assert.Equal(6, weeks.Count);
            Assert.Equal(new DateTime(2024, 4, 29), weeks[0].Monday.DateTime);
            Assert.False(weeks[0].Monday.InThisMonth);
            Assert.True(weeks[0].Wednesday.InThisMonth);
            // The day number is shown as two digits.
            Assert.Equal("01", weeks[0].Wednesday.DayNewName);
            Assert.Equal("廿三", weeks[0].Wednesday.DayLunarName);
            Assert.Equal(new DateTime(2024, 6, 9), weeks[5].Sunday.DateTime);
        }
    }
}
