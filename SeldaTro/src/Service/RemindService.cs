/*
 * Wraps a remote reminder HTTP service for the UI layer and builds a month calendar grid. Each
 * remote call goes through the same ladder: a null response becomes a network failure with code
 * 1500, a non-200 HTTP status a generic server failure, a null body an invalid-data failure, and a
 * body code other than 1000 a failure that carries the server's own code and message. Only after
 * that is the payload mapped into view objects and wrapped in BizVo.Success. Add and edit check
 * content and registration time locally before sending any request. The calendar part makes no
 * remote call: it lays out 42 days starting on a Monday and tags each day with its lunar day.
 */
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Inject.Annotation;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SeldaTro.Service
{
    [InjectService]
    public class RemindService
    {
        /// <summary>
        /// Set through property injection and used by every remote method without a null check, so
        /// the container must fill it before any call.
        /// </summary>
        [InjectProperty]
        public RemindHttpService RemindHttpService { set; get; }

        /// <summary>
        /// Level and status are passed to the HTTP service unchanged, including their -1 defaults.
        /// Paging starts at index 1 with 30 rows per page unless the caller says otherwise.
        /// </summary>
        public BizVo<List<RemindVo>> GetAllByPage(string month, int level = -1, int status = -1, int pageIndex = 1, int pageSize = 30)
        {
            var remoteResponse = RemindHttpService.List(level, status, month, pageIndex, pageSize);
            // A null response is treated as a network failure. It is reported with code 1500 so
            // callers can tell it apart from server-side errors.
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<RemindVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<RemindVo>>("服务器发生错了");
            }
            var body = remoteResponse.Body;
            if (body == null)
                return BizVo.Failure<List<RemindVo>>("服务器发生错了,原因：无效数据");
            // Only body code 1000 counts as success. Any other code and its Mistake text are
            // passed through to the caller as they are.
            if (body.Code != 1000)
            {
                return BizVo.Failure<List<RemindVo>>(body.Code, body.Mistake);
            }
            var vos = new List<RemindVo>();
            var remote = body.Data;
            // A null or empty Data list still returns Success, with an empty list rather than
            // null.
            if (remote != null && remote.Count > 0)
            {
                foreach (var vo in remote)
                {
                    var vo2 = new RemindVo();
                    vo2.Id = vo.Id;
                    vo2.Title = vo.Title;
                    vo2.RegTime = vo.RegTime;
                    vo2.Status = vo.Status;
                    // A missing level in a list row is shown as 0.
                    vo2.RemindLevel = vo.RemindLevel ?? 0;
                    vo2.AddTime = vo.AddTime;
                    vo2.LastUpdateTime = vo.LastUpdateTime;
                    vos.Add(vo2);
                }
            }
            return BizVo.Success(vos);
        }

        /// <summary>
        /// Same ladder and row mapping as GetAllByPage, but it asks the service for the whole month
        /// with no paging arguments.
        /// </summary>
        public BizVo<List<RemindVo>> GetAllByMonth(string month, int level = -1, int status = -1)
        {
            var remoteResponse = RemindHttpService.ListByMonth(level, status, month);
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<RemindVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<RemindVo>>("服务器发生错了");
            }
            var body = remoteResponse.Body;
            if (body == null)
                return BizVo.Failure<List<RemindVo>>("服务器发生错了,原因：无效数据");
            if (body.Code != 1000)
            {
                return BizVo.Failure<List<RemindVo>>(body.Code, body.Mistake);
            }
            var vos = new List<RemindVo>();
            var remote = body.Data;
            if (remote != null && remote.Count > 0)
            {
                foreach (var vo in remote)
                {
                    var vo2 = new RemindVo();
                    vo2.Id = vo.Id;
                    vo2.Title = vo.Title;
                    vo2.RegTime = vo.RegTime;
                    vo2.Status = vo.Status;
                    vo2.RemindLevel = vo.RemindLevel ?? 0;
                    vo2.AddTime = vo.AddTime;
                    vo2.LastUpdateTime = vo.LastUpdateTime;
                    vos.Add(vo2);
                }
            }
            return BizVo.Success(vos);
        }

        /// <summary>
        /// The top list maps only Id, Title and RegTime. Status, level and timestamps stay at their
        /// RemindVo defaults for these rows.
        /// </summary>
        public BizVo<List<RemindVo>> GetTopList()
        {
            var remoteResponse = RemindHttpService.topList();
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<RemindVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<RemindVo>>("服务器发生错了");
            }
            var body = remoteResponse.Body;
            if (body == null)
                return BizVo.Failure<List<RemindVo>>("服务器发生错了,原因：无效数据");
            if (body.Code != 1000)
            {
                return BizVo.Failure<List<RemindVo>>(body.Code, body.Mistake);
            }
            var vos = new List<RemindVo>();
            var remote = body.Data;
            if (remote != null && remote.Count > 0)
            {
                foreach (var vo in remote)
                {
                    var vo2 = new RemindVo();
                    vo2.Id = vo.Id;
                    vo2.Title = vo.Title;
                    vo2.RegTime = vo.RegTime;
                    vos.Add(vo2);
                }
            }
            return BizVo.Success(vos);
        }

        /// <summary>
        /// Validation happens before any request, so a blank content or registration time never
        /// reaches the server. Whitespace-only text counts as blank.
        /// </summary>
        public BizVo AddRemind(RemindVo remindVo)
        {
            if (String.IsNullOrWhiteSpace(remindVo.Content))
            {
                return BizVo.Failure("代办内容不能为空");
            }

            if (String.IsNullOrWhiteSpace(remindVo.RegTime))
            {
                return BizVo.Failure("登记时间不能为空");
            }

            var remindAddReqRO = new RemindAddReqRO();
            remindAddReqRO.RegTime = remindVo.RegTime;
            remindAddReqRO.Content = remindVo.Content;
            // Unset optional fields get fixed defaults: switch 0, level 1, minute 3, frequency 3.
            // For example, a form with only content and time is sent as 0/1/3/3.
            remindAddReqRO.RemindOpen = remindVo.RemindOpen ?? 0;
            remindAddReqRO.RemindLevel = remindVo.RemindLevel ?? 1;
            remindAddReqRO.RemindMinute = remindVo.RemindMinute ?? 3;
            remindAddReqRO.RemindFrequency = remindVo.RemindFrequency ?? 3;
            var remoteResponse = RemindHttpService.Add(remindAddReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var body = remoteResponse.Body;
            if (body == null)
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            if (body.Code != 1000)
            {
                return BizVo.Failure(body.Code, body.Mistake);
            }
            // The level is remembered under "UsedRemindLevel" only when the caller chose one, so
            // the default of 1 is never stored. It is also stored only after the server has
            // accepted the add, because every failure path has already returned.
            if (remindVo.RemindLevel != null)
            {
                GBiz.DataConfigService.SetDataConfig("UsedRemindLevel",remindVo.RemindLevel.Value.ToString());
            }
            return BizVo.Success();
        }

        /// <summary>
        /// Uses the same checks and the same null defaults as AddRemind, plus the Id of the
        /// reminder being edited. Unlike add, it does not update the remembered level.
        /// </summary>
        public BizVo EditRemind(RemindVo remindVo)
        {
            if (String.IsNullOrWhiteSpace(remindVo.Content))
            {
                return BizVo.Failure("代办内容不能为空");
            }

            if (String.IsNullOrWhiteSpace(remindVo.RegTime))
            {
                return BizVo.Failure("登记时间不能为空");
            }
            var remindEditReqRO = new RemindEditReqRO();
            remindEditReqRO.Id = remindVo.Id;
            remindEditReqRO.RegTime = remindVo.RegTime;
            remindEditReqRO.Content = remindVo.Content;
            remindEditReqRO.RemindOpen = remindVo.RemindOpen??0;
            remindEditReqRO.RemindLevel = remindVo.RemindLevel ?? 1;
            remindEditReqRO.RemindMinute = remindVo.RemindMinute ?? 3;
            remindEditReqRO.RemindFrequency = remindVo.RemindFrequency ?? 3;
            var remoteResponse = RemindHttpService.Edit(remindEditReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var body = remoteResponse.Body;
            if (body == null)
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            if (body.Code != 1000)
            {
                return BizVo.Failure(body.Code, body.Mistake);
            }
            return BizVo.Success();
        }

        public BizVo<RemindVo> GetDetail(string id)
        {
            var remoteResponse = RemindHttpService.View(id);
            if (remoteResponse == null)
            {
                return BizVo.Failure<RemindVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<RemindVo>("服务器发生错了");
            }
            var body = remoteResponse.Body;
            if (body == null)
                return BizVo.Failure<RemindVo>("服务器发生错了,原因：无效数据");
            if (body.Code != 1000)
            {
                return BizVo.Failure<RemindVo>(body.Code, body.Mistake);
            }

            // Unlike the list methods, a successful body with no Data is a failure here, since
            // there is no row to show.
            if (body.Data == null)
            {
                return BizVo.Failure<RemindVo>("服务器发生错了,原因：无效数据");
            }
            var data = body.Data;
            var vo = new RemindVo();
            vo.Id = data.Id;
            vo.Content = data.Content;
            // Nullable fields are copied as they are, with no defaults. An edit form filled from
            // this object therefore gets the server's own values back on save, including nulls,
            // which EditRemind then replaces with its defaults.
            vo.RemindLevel = data.RemindLevel;
            vo.RemindOpen = data.RemindOpen;
            vo.RemindFrequency = data.RemindFrequency;
            vo.RemindMinute = data.RemindMinute;
            vo.RegTime = data.RegTime;
            vo.UserId = data.UserId;
            vo.UserName = data.UserName;
            vo.Status = data.Status;
            vo.AddTime = data.AddTime;
            return BizVo.Success(vo);
        }

        /// <summary>
        /// Done and Remove differ only in the remote endpoint they call. Both return a bare success
        /// with no data.
        /// </summary>
        public BizVo Done(string id)
        {
            var remoteResponse = RemindHttpService.Done(id);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var body = remoteResponse.Body;
            if (body == null)
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            if (body.Code != 1000)
            {
                return BizVo.Failure(body.Code, body.Mistake);
            }
            return BizVo.Success();
        }

        public BizVo Remove(string id)
        {
            var remoteResponse = RemindHttpService.Del(id);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var body = remoteResponse.Body;
            if (body == null)
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            if (body.Code != 1000)
            {
                return BizVo.Failure(body.Code, body.Mistake);
            }
            return BizVo.Success();
        }


        /// <summary>
        /// 得到月日历
        /// </summary>
        /// <returns></returns>
        public BizVo<List<WeekOfMonthRemainVo>> GetDayListByMonth(DateTime scanTime)
        {
            List<WeekOfMonthRemainVo> weekOfMonthRemind = new List<WeekOfMonthRemainVo>();
            // Holds the first day of the viewed month, not the current date. The time of day in
            // scanTime is dropped.
            var today = new DateTime(scanTime.Year, scanTime.Month, 1);
            var dayOfWeek = today.DayOfWeek;

            int plus = 0;
            // Counts the days from the Monday of the first week to the 1st, so the grid always
            // starts on a Monday. For example, if the 1st is a Wednesday, plus is 2 and the grid
            // begins two days earlier, in the previous month.
            switch (dayOfWeek)
            {
                case DayOfWeek.Monday: plus = 0; break;
                case DayOfWeek.Tuesday: plus = 1; break;
                case DayOfWeek.Wednesday: plus = 2; break;
                case DayOfWeek.Thursday: plus = 3; break;
                case DayOfWeek.Friday: plus = 4; break;
                case DayOfWeek.Saturday: plus = 5; break;
                case DayOfWeek.Sunday: plus = 6; break;
                default: plus = 0; break;
            }
            //本月周一
            var todayMonday = today.Subtract(TimeSpan.FromDays(plus));

            //从周一开始递增，得到日历一开始
            for (var i = 0; i < 6; i++)
            {
                // Six rows of seven days give 42 cells, enough for any month however its 1st
                // falls. In the Wednesday example, the 1st is cell 2 and the last cell is 39 days
                // later. For a 31-day month that is the 9th of the next month.
                var weekOfMonthRemainVo = new WeekOfMonthRemainVo();
                for (var j = 0; j < 7; j++)
                {
                    // The column index chooses which weekday property receives the cell, in
                    // Monday-to-Sunday order to match the Monday start.
                    if (j == 0)
                        weekOfMonthRemainVo.Monday = createDayOfWeekRemainVo(todayMonday, scanTime);
                    else if (j == 1)
                        weekOfMonthRemainVo.Tuesday = createDayOfWeekRemainVo(todayMonday, scanTime);
                    else if (j == 2)
                        weekOfMonthRemainVo.Wednesday = createDayOfWeekRemainVo(todayMonday, scanTime);
                    else if (j == 3)
                        weekOfMonthRemainVo.Thursday = createDayOfWeekRemainVo(todayMonday, scanTime);
                    else if (j == 4)
                        weekOfMonthRemainVo.Friday = createDayOfWeekRemainVo(todayMonday, scanTime);
                    else if (j == 5)
                        weekOfMonthRemainVo.Saturday = createDayOfWeekRemainVo(todayMonday, scanTime);
                    else if (j == 6)
                        weekOfMonthRemainVo.Sunday = createDayOfWeekRemainVo(todayMonday, scanTime);
                    // The date moves forward once per cell across all six rows, so each row
                    // continues from the day after the previous row's Sunday.
                    todayMonday = todayMonday.AddDays(1);
                }
                weekOfMonthRemind.Add(weekOfMonthRemainVo);
            }
            return BizVo.Success(weekOfMonthRemind);
        }
       

        /// <summary>
        /// Builds one calendar cell. InThisMonth is true only when the cell's month number equals
        /// scanTime's, which marks the leading and trailing days from neighbouring months.
        /// </summary>
        private DayOfWeekRemainVo createDayOfWeekRemainVo(DateTime dateTime, DateTime scanTime)
        {
            var dayOfWeekRemain = new DayOfWeekRemainVo();
            dayOfWeekRemain.Month = dateTime.Month;
            dayOfWeekRemain.InThisMonth = dateTime.Month == scanTime.Month;
            // DayNewName is the two-digit day of the month, for example "05"; DayNewIndex holds
            // the same day as a number.
            dayOfWeekRemain.DayNewName = dateTime.ToString("dd");
            dayOfWeekRemain.DayNewIndex = dateTime.Day;
            dayOfWeekRemain.DateTime = dateTime;
            ////计算农历--Start
            ChineseLunisolarCalendar chineseCalendar = new ChineseLunisolarCalendar();    //农历的对象
            // The lunar year, month and day are all read for the same Gregorian date through
            // ChineseLunisolarCalendar.
            var chineseYear = chineseCalendar.GetYear(dateTime);
            var chineseMonth = chineseCalendar.GetLeapMonth(chineseYear) > 0 ? chineseCalendar.GetMonth(dateTime) - 1 : chineseCalendar.GetMonth(dateTime);
            var chineseDay = chineseCalendar.GetDayOfMonth(dateTime);

            Console.WriteLine(string.Format("{0:d}，农历：{1}年{2}月{3}日", dateTime, chineseYear, chineseMonth, chineseDay));  //输出对应日期的农历
            // The lunar day number (1 to 30) indexes the name table directly, so the table must
            // have an entry at each of those indexes.
            dayOfWeekRemain.DayLunarName = DataConstantService.DayLunarNames[chineseDay];
            dayOfWeekRemain.DayLunarIndex = chineseDay;
            ////计算农历--End
            return dayOfWeekRemain;
        }
    }
}
