/*
 * Turns the attendance, scan, staff statistics and salary results of remote calls into view
 * objects for the UI, builds a month calendar grid, and prints a salary slip. Each method that
 * uses the server calls one AttendanceRegisterHttpService method and then runs the same four
 * checks: a null response, an HTTP status other than 200, a null body, or a body Code other than
 * 1000 each return a BizVo failure at once. Only after all four pass are the received objects
 * copied field by field into new Vo objects. A null Data payload is not treated as an error; it
 * gives an empty list, or a Vo with default counts, wrapped in success. The calendar grid is
 * computed locally with no remote call, and printing reads printer settings from the purchaser
 * config service before it draws a bordered table and starts the job.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Model.Remote.RBO;
using System.Collections.Generic;
using Valnetia.SDK.Inject.Annotation;
using SeldaTro.Model.Remote;
using System;
using System.Globalization;
using SeldaTro.Support;
using Valnetia.Framework.Stamp;
using SeldaTro.Utils;
using NLog;

namespace SeldaTro.Service
{
    /// <summary>
    /// 出勤服务类
    /// 
    /// @description 这个类是提供给界面调用的
    /// @version 1.1.0
    /// </summary>
    [InjectService()]
    public class AttendanceRegisterService
    {
        /// <summary>
        /// 
        /// 出勤http服务类
        /// </summary>

        [InjectProperty()]
        public AttendanceRegisterHttpService AttendanceRegisterHttpService { get; set; }

        /// <summary>
        /// 出勤统计
        /// 
        /// @createTime 2018-08-10 08:30:38
        /// @updatedBy
        /// @updateTime 
        /// @description 通过接口获取数据
        /// @version 1.1.0
        /// 
        /// @return 出勤信息
        /// </summary>
        public BizVo<HomeRegisterVo> GetHome()
        {
            // Created before the remote call so that a successful reply with null Data still
            // returns a Vo, with every count left at its default.
            HomeRegisterVo homeRegisterVo = new HomeRegisterVo();

            // The checks below each return early. A null response is reported as a network problem
            // with code 1500; the server-error messages that follow use the overload that takes no
            // code.
            var remoteResponse = AttendanceRegisterHttpService.Home();
            if (remoteResponse == null)
            {
                return BizVo.Failure<HomeRegisterVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            else if (remoteResponse.StatusCode != 200)
            {
                // Any HTTP status other than 200 counts as a server error, and the body is not
                // read in that case.
                return BizVo.Failure<HomeRegisterVo>("服务器发生错了");
            }

            // Body is the reply envelope. It can be null even when the status is 200, and the next
            // check turns that into an 'invalid data' failure.
            HttpRemote<HomeRegisterRespRO> httpRemote = remoteResponse.Body;

            if (httpRemote == null)
            {
                return BizVo.Failure<HomeRegisterVo>("服务器发生错了,原因：无效数据");
            }
            // The envelope Code must be exactly 1000 to continue. Any other value is passed to the
            // caller together with the server's Mistake text.
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<HomeRegisterVo>(httpRemote.Code, httpRemote.Mistake);
            }

            HomeRegisterRespRO data = httpRemote.Data;

            // Data can be absent on success. The Vo is then returned with its default counts
            // rather than as a failure.
            if (data != null)
            {
                // Each count arrives as a nullable number. A missing count becomes 0 and a present
                // one is cast to int, so a RegisterCount of null gives 0 and a RegisterCount of 12
                // gives 12.
                homeRegisterVo.RegisterCount = data.RegisterCount == null ? 0 : (int)data.RegisterCount;
                homeRegisterVo.StaffCount = data.StaffCount == null ? 0 : (int)data.StaffCount;
                homeRegisterVo.AllTimeMonthCount = data.AllTimeMonthCount == null ? 0 : (int)data.AllTimeMonthCount;
                homeRegisterVo.EarlyTimeMonthCount = data.EarlyTimeMonthCount == null ? 0 : (int)data.EarlyTimeMonthCount;
                homeRegisterVo.PartTimeMonthCount = data.PartTimeMonthCount == null ? 0 : (int)data.PartTimeMonthCount;
            }

            return BizVo.Success(homeRegisterVo);
        }

        /// <summary>
        /// 扫描月历
        /// 
        /// @createTime 2018-08-10 08:30:38
        /// @updatedBy
        /// @updateTime 
        /// @version 1.1.0
        /// 
        /// @return 扫描月历
        /// </summary>
        public BizVo<List<WeekOfMonthAttendanceVo>> GetDayListByMonth(DateTime scanTime)
        {
            // Builds a fixed grid of six rows of seven days (42 cells) for the month of scanTime,
            // with Monday first. It makes no remote call and always returns success.
            List<WeekOfMonthAttendanceVo> weekOfMonthVos = new List<WeekOfMonthAttendanceVo>();
            // Only the year and month of scanTime locate the grid; its day and time of day play no
            // part.
            DateTime firstDayOfMonth = new DateTime(scanTime.Year, scanTime.Month, 1);
            DayOfWeek day = firstDayOfMonth.DayOfWeek;
            int dayFlag = 0;
            // Maps the weekday of the 1st to the number of cells before it in a row that starts on
            // Monday, from Monday 0 to Sunday 6. DayOfWeek itself counts Sunday as 0, so its raw
            // value cannot serve as the offset.
            switch (day)
            {
                case DayOfWeek.Monday:
                    dayFlag = 0;
                    break;
                case DayOfWeek.Tuesday:
                    dayFlag = 1;
                    break;
                case DayOfWeek.Wednesday:
                    dayFlag = 2;
                    break;
                case DayOfWeek.Thursday:
                    dayFlag = 3;
                    break;
                case DayOfWeek.Friday:
                    dayFlag = 4;
                    break;
                case DayOfWeek.Saturday:
                    dayFlag = 5;
                    break;
                case DayOfWeek.Sunday:
                    dayFlag = 6;
                    break;
                default:
                    dayFlag = 0;
                    break;
            }

            // Steps back dayFlag days to the Monday that opens the first row. If the 1st is a
            // Thursday, dayFlag is 3, and the grid starts on the 29th of the previous month when
            // that month has 31 days.
            DateTime dayBegin = firstDayOfMonth.Subtract(TimeSpan.FromDays(dayFlag));
            WeekOfMonthAttendanceVo weekOfMonthAttendanceVo;
            // Six rows always fit the month. In the worst case, a 31-day month that starts on a
            // Sunday, its days fill cells 6 to 36 of the 42. Cells after the month's last day hold
            // days of the next month.
            for (int weekOfMonthIndex = 0; weekOfMonthIndex < 6; weekOfMonthIndex++)
            {
                // Each row gets a new Vo. Reusing one object would make every list entry refer to
                // the same last week.
                weekOfMonthAttendanceVo = new WeekOfMonthAttendanceVo();
                // The inner index selects which weekday property to fill. Index 0 is Monday, which
                // matches the Monday-first offset above.
                for (int dayOfWeekAttendanceIndex = 0; dayOfWeekAttendanceIndex < 7; dayOfWeekAttendanceIndex++)
                {
                    if (dayOfWeekAttendanceIndex == 0)
                    {
                        // DateTime is a value type, so each cell receives its own copy of
                        // dayBegin, and the AddDays below does not change cells already built.
                        weekOfMonthAttendanceVo.Monday = createDayOfWeekAttendanceVo(dayBegin, scanTime);
                    }
                    else if (dayOfWeekAttendanceIndex == 1)
                    {
                        weekOfMonthAttendanceVo.Tuesday = createDayOfWeekAttendanceVo(dayBegin, scanTime);
                    }
                    else if (dayOfWeekAttendanceIndex == 2)
                    {
                        weekOfMonthAttendanceVo.Wednesday = createDayOfWeekAttendanceVo(dayBegin, scanTime);
                    }
                    else if (dayOfWeekAttendanceIndex == 3)
                    {
                        weekOfMonthAttendanceVo.Thursday = createDayOfWeekAttendanceVo(dayBegin, scanTime);
                    }
                    else if (dayOfWeekAttendanceIndex == 4)
                    {
                        weekOfMonthAttendanceVo.Friday = createDayOfWeekAttendanceVo(dayBegin, scanTime);
                    }
                    else if (dayOfWeekAttendanceIndex == 5)
                    {
                        weekOfMonthAttendanceVo.Saturday = createDayOfWeekAttendanceVo(dayBegin, scanTime);
                    }
                    else if (dayOfWeekAttendanceIndex == 6)
                    {
                        weekOfMonthAttendanceVo.Sunday = createDayOfWeekAttendanceVo(dayBegin, scanTime);
                    }
                    // dayBegin moves forward once per cell in every branch, so when both loops
                    // finish it is 42 days past the grid's first Monday.
                    dayBegin = dayBegin.AddDays(1);
                }
                weekOfMonthVos.Add(weekOfMonthAttendanceVo);
            }

            return BizVo.Success(weekOfMonthVos);
        }

        /// <summary>
        /// Builds one grid cell for dateTime. scanTime is used only to mark whether the cell falls
        /// in the scanned month, and only months are compared, not years.
        /// </summary>
        private DayOfWeekAttendanceVo createDayOfWeekAttendanceVo(DateTime dateTime, DateTime scanTime)
        {
            DayOfWeekAttendanceVo dayOfWeekAttendanceVo = new DayOfWeekAttendanceVo();
            dayOfWeekAttendanceVo.Month = dateTime.Month;
            // Comparing month numbers alone is enough here because the 42-day window spans at most
            // three consecutive months, and those always have different month numbers, including
            // across a year boundary.
            dayOfWeekAttendanceVo.InThisMonth = (dateTime.Month == scanTime.Month);
            // The "dd" format pads with a leading zero, so day 5 becomes "05", while DayNewIndex
            // keeps the plain number 5.
            dayOfWeekAttendanceVo.DayNewName = dateTime.ToString("dd");
            dayOfWeekAttendanceVo.DayNewIndex = dateTime.Day;
            dayOfWeekAttendanceVo.DateTime = dateTime;
            // ChineseLunisolarCalendar supports only a limited Gregorian range. Its getters throw
            // ArgumentOutOfRangeException for dates outside that range, and that would end the
            // whole grid build.
            ChineseLunisolarCalendar china = new ChineseLunisolarCalendar();
            int year = china.GetYear(dateTime);
            // In a lunar year that has a leap month, GetMonth numbers the months 1 to 13. This
            // line subtracts one from the month whenever the year has any leap month; the result
            // appears only in the console line below.
            int month = (china.GetLeapMonth(year) > 0) ? (china.GetMonth(dateTime) - 1) : china.GetMonth(dateTime);
            // GetDayOfMonth gives the lunar day, from 1 up to 29 or 30 depending on the lunar
            // month.
            int day = china.GetDayOfMonth(dateTime);
            // Writes each computed lunar date to standard output, 42 times per grid.
            Console.WriteLine("{0:d}，农历：{1}年{2}月{3}日", dateTime, year, month, day);
            // The lunar day number is used directly as an index, so DayLunarNames must have
            // entries up to index 30.
            dayOfWeekAttendanceVo.DayLunarName = DataConstantService.DayLunarNames[day];
            dayOfWeekAttendanceVo.DayLunarIndex = day;
            return dayOfWeekAttendanceVo;
        }

        /// <summary>
        /// 扫描统计
        /// 
        /// @createTime 2018-08-11 17:37:38
        /// @updatedBy
        /// @updateTime 
        /// @description 通过接口获取数据
        /// @version 1.1.0
        /// 
        /// @return 扫描统计
        /// </summary>
        public BizVo<List<AttendScanVo>> GetSummaryByMonth(DateTime scanTime)
        {
            // The month is sent as a year-month string: a four-digit year, a hyphen and a
            // two-digit month, so month 8 is written as "08".
            string registerTime = scanTime.ToString("yyyy-MM");
            var remoteResponse = AttendanceRegisterHttpService.Scan(registerTime);
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<AttendScanVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            else if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<AttendScanVo>>("服务器发生错了");
            }

            // The same four checks as in GetHome follow, with the list type in place of the single
            // Vo.
            HttpRemote<List<AttendScanRespRO>> httpRemote = remoteResponse.Body;

            if (httpRemote == null)
            {
                return BizVo.Failure<List<AttendScanVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<AttendScanVo>>(httpRemote.Code, httpRemote.Mistake);
            }

            // The result list is created only after every check has passed, so a failure never
            // returns partial data, and a null Data gives an empty list with success.
            List<AttendScanVo> attendScanVos = new List<AttendScanVo>();

            List<AttendScanRespRO> data = httpRemote.Data;

            AttendScanVo attendScanVo;
            List<AttendVo> attendVos;
            if (data != null)
            {
                // Each scan entry is copied into a new AttendScanVo, in the order the server sent.
                foreach (AttendScanRespRO attendScanRespRO in data)
                {
                    attendScanVo = new AttendScanVo();
                    attendScanVo.Date = attendScanRespRO.Date;
                    attendScanVo.RegisterCount = attendScanRespRO.RegisterCount;
                    attendScanVo.UserId = attendScanRespRO.UserId;
                    attendScanVo.UserName = attendScanRespRO.UserName;
                    // A new nested list is made for each entry, so a null AttendList from the
                    // server becomes an empty list. Callers can then loop over AttendList without
                    // a null check.
                    attendVos = new List<AttendVo>();
                    List<AttendRespRO> attendRespROs = attendScanRespRO.AttendList;
                    if (attendRespROs != null)
                    {
                        foreach (AttendRespRO attendRespRO in attendRespROs)
                        {
                            // Each attendance record is copied field by field; nothing is
                            // converted or checked here.
                            AttendVo attendVo = new AttendVo();
                            attendVo.Id = attendRespRO.Id;
                            attendVo.UserId = attendRespRO.UserId;
                            attendVo.UserName = attendRespRO.UserName;
                            attendVo.DeptId = attendRespRO.DeptId;
                            attendVo.DeptName = attendRespRO.DeptName;
                            attendVo.StaffId = attendRespRO.StaffId;
                            attendVo.StaffName = attendRespRO.StaffName;
                            attendVo.RegTime = attendRespRO.RegTime;
                            attendVo.SalaryPrice = attendRespRO.SalaryPrice;
                            attendVo.SalaryType = attendRespRO.SalaryType;
                            attendVo.CreateTime = attendRespRO.CreateTime;
                            attendVo.LastUpdateTime = attendRespRO.LastUpdateTime;
                            attendVos.Add(attendVo);
                        }

                    }
                    // The nested list is attached even when it is empty, so every AttendScanVo
                    // returned has a non-null AttendList.
                    attendScanVo.AttendList = attendVos;
                    attendScanVos.Add(attendScanVo);
                }
            }
            return BizVo.Success(attendScanVos);
        }
        /// <summary>
        /// 
        /// 员工出勤月统计
        /// 
        /// @createTime 2018-08-11 17:37:38
        /// @updatedBy
        /// @updateTime 
        /// @description 通过接口获取数据
        /// @version 1.1.0
        /// 
        /// @param scanTime 统计时间
        /// @return 员工出勤月统计
        /// </summary>
        public BizVo<List<StaffAttendStaMonthVo>> GetStaListByMonth(DateTime scanTime, string keyword)
        {


            // The month goes out in the same year-month form. keyword is passed on unchanged, null
            // included.
            string registerTime = scanTime.ToString("yyyy-MM");
            var remoteResponse = AttendanceRegisterHttpService.StaStaffMonthList(registerTime, keyword);
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<StaffAttendStaMonthVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            else if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<StaffAttendStaMonthVo>>("服务器发生错了");
            }

            HttpRemote<List<StaffAttendStaMonthRespRO>> httpRemote = remoteResponse.Body;

            if (httpRemote == null)
            {
                return BizVo.Failure<List<StaffAttendStaMonthVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<StaffAttendStaMonthVo>>(httpRemote.Code, httpRemote.Mistake);
            }

            // As in the other list methods, the list is built only after every check has passed.
            List<StaffAttendStaMonthVo> staffAttendStaMonthVos = new List<StaffAttendStaMonthVo>();

            List<StaffAttendStaMonthRespRO> data = httpRemote.Data;

            if (data != null)
            {
                foreach (StaffAttendStaMonthRespRO staffAttendStaMonthRespRO in data)
                {
                    StaffAttendStaMonthVo staffAttendStaMonthVo = new StaffAttendStaMonthVo();
                    staffAttendStaMonthVo.StaffId = staffAttendStaMonthRespRO.StaffId;
                    staffAttendStaMonthVo.StaffName = staffAttendStaMonthRespRO.StaffName;
                    staffAttendStaMonthVo.AllTimeSalary = staffAttendStaMonthRespRO.AllTimeSalary;
                    staffAttendStaMonthVo.PartTimeSalary = staffAttendStaMonthRespRO.PartTimeSalary;
                    staffAttendStaMonthVo.EarlyTimeSalary = staffAttendStaMonthRespRO.EarlyTimeSalary;
                    staffAttendStaMonthVo.AllTimeNumber = staffAttendStaMonthRespRO.AllTimeNumber;
                    staffAttendStaMonthVo.PartTimeNumber = staffAttendStaMonthRespRO.PartTimeNumber;
                    staffAttendStaMonthVo.EarlyTimeNumber = staffAttendStaMonthRespRO.EarlyTimeNumber;
                    // The per-day list is created before the null check, so a staff entry without
                    // StaffAttendDateList still ends up with an empty list.
                    List<StaffAttendStaDateOfMonthVo> staffAttendStaDateOfMonthVos = new List<StaffAttendStaDateOfMonthVo>();
                    List<StaffAttendStaDateOfMonthRespRO> staffAttendStaDateOfMonthROs = staffAttendStaMonthRespRO.StaffAttendDateList;
                    if (staffAttendStaDateOfMonthROs != null)
                    {
                        foreach (StaffAttendStaDateOfMonthRespRO staffAttendStaDateOfMonthRespRO in staffAttendStaDateOfMonthROs)
                        {
                            StaffAttendStaDateOfMonthVo staffAttendStaDateOfMonthVo = new StaffAttendStaDateOfMonthVo();
                            // Only registration time, salary type and salary price are kept for
                            // each day; the staff-level totals above are copied as sent, not
                            // summed from these days.
                            staffAttendStaDateOfMonthVo.RegTime = staffAttendStaDateOfMonthRespRO.RegTime;
                            staffAttendStaDateOfMonthVo.SalaryType = staffAttendStaDateOfMonthRespRO.SalaryType;
                            staffAttendStaDateOfMonthVo.SalaryPrice = staffAttendStaDateOfMonthRespRO.SalaryPrice;
                            staffAttendStaDateOfMonthVos.Add(staffAttendStaDateOfMonthVo);
                        }
                    }
                    staffAttendStaMonthVo.StaffAttendDateList = staffAttendStaDateOfMonthVos;
                    staffAttendStaMonthVos.Add(staffAttendStaMonthVo);
                }
            }
            return BizVo.Success(staffAttendStaMonthVos);
        }
        /// <summary>
        /// 
        /// 员工出勤年统计
        /// 
        /// @createTime 2018-08-11 17:37:38
        /// @updatedBy
        /// @updateTime 
        /// @description 通过接口获取数据
        /// @version 1.1.0
        /// 
        /// @param scanYear 统计年份
        /// @return 员工出勤年统计
        /// </summary>
        public BizVo<List<StaffAttendStaYearVo>> GetStaListByYear(int scanYear, string keyword)
        {


            // The year is passed on as a plain int; unlike the monthly methods, no date formatting
            // takes place.
            var remoteResponse = AttendanceRegisterHttpService.StaStaffYearList(scanYear, keyword);
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<StaffAttendStaYearVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            else if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<StaffAttendStaYearVo>>("服务器发生错了");
            }

            HttpRemote<List<StaffAttendStaYearRespRO>> httpRemote = remoteResponse.Body;

            if (httpRemote == null)
            {
                return BizVo.Failure<List<StaffAttendStaYearVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<StaffAttendStaYearVo>>(httpRemote.Code, httpRemote.Mistake);
            }

            // A null Data gives an empty list with success, as in the other list methods.
            List<StaffAttendStaYearVo> staffAttendStaYearVos = new List<StaffAttendStaYearVo>();

            List<StaffAttendStaYearRespRO> data = httpRemote.Data;

            if (data != null)
            {
                foreach (StaffAttendStaYearRespRO staffAttendStaYearRespRO in data)
                {
                    StaffAttendStaYearVo staffAttendStaYearVo = new StaffAttendStaYearVo();
                    staffAttendStaYearVo.StaffId = staffAttendStaYearRespRO.StaffId;
                    staffAttendStaYearVo.StaffName = staffAttendStaYearRespRO.StaffName;
                    staffAttendStaYearVo.AllTimeSalary = staffAttendStaYearRespRO.AllTimeSalary;
                    staffAttendStaYearVo.PartTimeSalary = staffAttendStaYearRespRO.PartTimeSalary;
                    staffAttendStaYearVo.EarlyTimeSalary = staffAttendStaYearRespRO.EarlyTimeSalary;
                    staffAttendStaYearVo.AllTimeNumber = staffAttendStaYearRespRO.AllTimeNumber;
                    staffAttendStaYearVo.PartTimeNumber = staffAttendStaYearRespRO.PartTimeNumber;
                    staffAttendStaYearVo.EarlyTimeNumber = staffAttendStaYearRespRO.EarlyTimeNumber;
                    // Each staff entry gets its own month list, so a missing month list from the
                    // server becomes an empty one.
                    List<StaffAttendStaMonthOfYearVo> staffAttendStaMonthVos = new List<StaffAttendStaMonthOfYearVo>();
                    List<StaffAttendStaMonthOfYearRespRO> staffAttendStaMonthROs = staffAttendStaYearRespRO.staffAttendMonthList;
                    if (staffAttendStaMonthROs != null)
                    {
                        foreach (StaffAttendStaMonthOfYearRespRO staffAttendStaMonthRespRO in staffAttendStaMonthROs)
                        {
                            StaffAttendStaMonthOfYearVo staffAttendStaMonthVo = new StaffAttendStaMonthOfYearVo();
                            // Each month entry keeps only Month and AttendCount.
                            staffAttendStaMonthVo.Month = staffAttendStaMonthRespRO.Month;
                            staffAttendStaMonthVo.AttendCount = staffAttendStaMonthRespRO.AttendCount;
                            staffAttendStaMonthVos.Add(staffAttendStaMonthVo);
                        }
                    }
                    staffAttendStaYearVo.StaffAttendMonthList = staffAttendStaMonthVos;
                    staffAttendStaYearVos.Add(staffAttendStaYearVo);
                }
            }
            return BizVo.Success(staffAttendStaYearVos);
        }

        /// <summary>
        /// 
        /// 员工通知单月统计
        /// 
        /// @createTime 2018-08-11 17:37:38
        /// @updatedBy
        /// @updateTime 
        /// @description 通过接口获取数据
        /// @version 1.1.0
        /// 
        /// @return 员工工资月统计
        /// </summary>
        public BizVo<List<StaffSalaryVo>> GetSalaryListByMonth(DateTime scanTime, string keyword)
        {

            // Monthly salary list. The field mapping below is the same as in GetSalaryListByYear,
            // so a new StaffSalaryRespRO field has to be copied in both places.
            string registerTime = scanTime.ToString("yyyy-MM");
            var remoteResponse = AttendanceRegisterHttpService.SalaryByMonthList(registerTime, keyword);
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<StaffSalaryVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            else if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<StaffSalaryVo>>("服务器发生错了");
            }

            HttpRemote<List<StaffSalaryRespRO>> httpRemote = remoteResponse.Body;

            if (httpRemote == null)
            {
                return BizVo.Failure<List<StaffSalaryVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<StaffSalaryVo>>(httpRemote.Code, httpRemote.Mistake);
            }

            List<StaffSalaryVo> staffSalaryVos = new List<StaffSalaryVo>();

            List<StaffSalaryRespRO> data = httpRemote.Data;

            if (data != null)
            {
                foreach (StaffSalaryRespRO staffSalaryRespRO in data)
                {
                    StaffSalaryVo staffSalaryVo = new StaffSalaryVo();
                    staffSalaryVo.StaffId = staffSalaryRespRO.StaffId;
                    staffSalaryVo.StaffName = staffSalaryRespRO.StaffName;
                    staffSalaryVo.DeptId = staffSalaryRespRO.DeptId;
                    staffSalaryVo.DeptName = staffSalaryRespRO.DeptName;
                    // For each of the three work types the daily rate (…Salary), the day count
                    // (…DayCount) and the total (…TotalSalary) are kept separate. ActualSalary is
                    // copied as sent and is not recomputed from them.
                    staffSalaryVo.AllTimeSalary = staffSalaryRespRO.AllTimeSalary;
                    staffSalaryVo.PartTimeSalary = staffSalaryRespRO.PartTimeSalary;
                    staffSalaryVo.EarlyTimeSalary = staffSalaryRespRO.EarlyTimeSalary;
                    staffSalaryVo.AllTimeDayCount = staffSalaryRespRO.AllTImeDayCount;
                    staffSalaryVo.PartTimeDayCount = staffSalaryRespRO.PartTimeDayCount;
                    staffSalaryVo.EarlyTimeDayCount = staffSalaryRespRO.EarlyTimeDayCount;
                    staffSalaryVo.AllTimeTotalSalary = staffSalaryRespRO.AllTimeTotalSalary;
                    staffSalaryVo.PartTimeTotalSalary = staffSalaryRespRO.PartTimeTotalSalary;
                    staffSalaryVo.EarlyTimeTotalSalary = staffSalaryRespRO.EarlyTimeTotalSalary;
                    staffSalaryVo.ActualSalary = staffSalaryRespRO.ActualSalary;

                    staffSalaryVos.Add(staffSalaryVo);
                }
            }
            return BizVo.Success(staffSalaryVos);
        }

        /// <summary>
        /// 
        /// 员工通知单年统计
        /// 
        /// @createTime 2018-08-11 17:37:38
        /// @updatedBy
        /// @updateTime 
        /// @description 通过接口获取数据
        /// @version 1.1.0
        /// 
        /// @return 员工工资年统计
        /// </summary>
        public BizVo<List<StaffSalaryVo>> GetSalaryListByYear(int scanYear, string keyword)
        {

            // Same checks and mapping as the monthly variant. The year is passed as an int, and
            // the result has the same StaffSalaryVo shape.
            var remoteResponse = AttendanceRegisterHttpService.SalaryByYearList(scanYear, keyword);
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<StaffSalaryVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            else if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<StaffSalaryVo>>("服务器发生错了");
            }

            HttpRemote<List<StaffSalaryRespRO>> httpRemote = remoteResponse.Body;

            if (httpRemote == null)
            {
                return BizVo.Failure<List<StaffSalaryVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<StaffSalaryVo>>(httpRemote.Code, httpRemote.Mistake);
            }

            // A null Data gives an empty list with success.
            List<StaffSalaryVo> staffSalaryVos = new List<StaffSalaryVo>();

            List<StaffSalaryRespRO> data = httpRemote.Data;

            if (data != null)
            {
                foreach (StaffSalaryRespRO staffSalaryRespRO in data)
                {
                    StaffSalaryVo staffSalaryVo = new StaffSalaryVo();
                    staffSalaryVo.StaffId = staffSalaryRespRO.StaffId;
                    staffSalaryVo.StaffName = staffSalaryRespRO.StaffName;
                    staffSalaryVo.DeptId = staffSalaryRespRO.DeptId;
                    staffSalaryVo.DeptName = staffSalaryRespRO.DeptName;
                    staffSalaryVo.AllTimeSalary = staffSalaryRespRO.AllTimeSalary;
                    staffSalaryVo.PartTimeSalary = staffSalaryRespRO.PartTimeSalary;
                    staffSalaryVo.EarlyTimeSalary = staffSalaryRespRO.EarlyTimeSalary;
                    staffSalaryVo.AllTimeDayCount = staffSalaryRespRO.AllTImeDayCount;
                    staffSalaryVo.PartTimeDayCount = staffSalaryRespRO.PartTimeDayCount;
                    staffSalaryVo.EarlyTimeDayCount = staffSalaryRespRO.EarlyTimeDayCount;
                    staffSalaryVo.AllTimeTotalSalary = staffSalaryRespRO.AllTimeTotalSalary;
                    staffSalaryVo.PartTimeTotalSalary = staffSalaryRespRO.PartTimeTotalSalary;
                    staffSalaryVo.EarlyTimeTotalSalary = staffSalaryRespRO.EarlyTimeTotalSalary;
                    staffSalaryVo.ActualSalary = staffSalaryRespRO.ActualSalary;


                    staffSalaryVos.Add(staffSalaryVo);
                }
            }
            return BizVo.Success(staffSalaryVos);
        }

        /// <summary>
        /// 
        /// 获取出勤登记记录
        /// @createTime 2018-08-10 08:30:38
        /// @updatedBy
        /// @updateTime 
        /// @description 通过接口获取数据
        /// @version 1.1.0
        /// 
        /// @param pageIndex 页码
        /// @param pageSize 每页条数
        /// @return 出勤登记记录
        /// </summary>
        public BizVo<List<AttendRegisterVo>> GetRegisterList(string regTime, string staffId, string keyword, int pageIndex = 1, int pageSize = 30)
        {
            // pageIndex defaults to 1 and pageSize to 30. Both go to the server unchanged, with no
            // range check here.
            var remoteResponse = AttendanceRegisterHttpService.RegisterList(regTime, staffId, keyword, pageIndex, pageSize);
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<AttendRegisterVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            else if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<AttendRegisterVo>>("服务器发生错了");
            }

            HttpRemote<List<AttendRegisterRespRO>> httpRemote = remoteResponse.Body;

            if (httpRemote == null)
            {
                return BizVo.Failure<List<AttendRegisterVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<AttendRegisterVo>>(httpRemote.Code, httpRemote.Mistake);
            }

            List<AttendRegisterVo> attendRegisterVos = new List<AttendRegisterVo>();

            List<AttendRegisterRespRO> data = httpRemote.Data;
            if (data != null)
            {
                foreach (AttendRegisterRespRO attendRegisterRespRO in data)
                {
                    // Besides the attendance record, each entry carries the staff member's Phone,
                    // Gender and Address and the RegTimeWeek value, all as the server sent them.
                    AttendRegisterVo attendRegisterVo = new AttendRegisterVo();
                    attendRegisterVo.Id = attendRegisterRespRO.Id;
                    attendRegisterVo.DeptId = attendRegisterRespRO.DeptId;
                    attendRegisterVo.DeptName = attendRegisterRespRO.DeptName;
                    attendRegisterVo.StaffId = attendRegisterRespRO.StaffId;
                    attendRegisterVo.StaffName = attendRegisterRespRO.StaffName;
                    attendRegisterVo.RegTime = attendRegisterRespRO.RegTime;
                    attendRegisterVo.SalaryPrice = attendRegisterRespRO.SalaryPrice;
                    attendRegisterVo.SalaryType = attendRegisterRespRO.SalaryType;
                    attendRegisterVo.Phone = attendRegisterRespRO.Phone;
                    attendRegisterVo.Gender = attendRegisterRespRO.Gender;
                    attendRegisterVo.Address = attendRegisterRespRO.Address;
                    attendRegisterVo.RegTimeWeek = attendRegisterRespRO.RegTimeWeek;
                    attendRegisterVo.UserId = attendRegisterRespRO.UserId;
                    attendRegisterVo.UserName = attendRegisterRespRO.UserName;
                    attendRegisterVo.CreateTime = attendRegisterRespRO.CreateTime;
                    attendRegisterVos.Add(attendRegisterVo);
                }
            }
            return BizVo.Success(attendRegisterVos);
        }
        /// <summary>
        /// 
        /// 获取出勤登记员工
        /// @createTime 2018-08-10 08:30:38
        /// @updatedBy
        /// @updateTime 
        /// @description 通过接口获取数据
        /// @version 1.1.0
        /// 
        /// @param pageIndex 页码
        /// @param pageSize 每页条数
        /// @return 出勤登记员工
        /// </summary>
        public BizVo<List<AttendRegisterStaffVo>> GetRegisterStaffList(string regTime, string keyword, int pageIndex = 1, int pageSize = 30)
        {
            // Same paging defaults as GetRegisterList, but with no staffId filter.
            var remoteResponse = AttendanceRegisterHttpService.RegisterStaffList(regTime, keyword, pageIndex, pageSize);
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<AttendRegisterStaffVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            else if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<AttendRegisterStaffVo>>("服务器发生错了");
            }

            HttpRemote<List<AttendRegisterStaffRespRO>> httpRemote = remoteResponse.Body;

            if (httpRemote == null)
            {
                return BizVo.Failure<List<AttendRegisterStaffVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<AttendRegisterStaffVo>>(httpRemote.Mistake);
            }

            List<AttendRegisterStaffVo> attendRegisterStaffVos = new List<AttendRegisterStaffVo>();

            List<AttendRegisterStaffRespRO> data = httpRemote.Data;
            if (data != null)
            {
                foreach (AttendRegisterStaffRespRO attendRegisterStaffRespRO in data)
                {
                    // The mapping follows GetRegisterList but leaves out RegTimeWeek and the user
                    // and creation fields.
                    AttendRegisterStaffVo attendRegisterStaffVo = new AttendRegisterStaffVo();
                    attendRegisterStaffVo.Id = attendRegisterStaffRespRO.Id;
                    attendRegisterStaffVo.DeptId = attendRegisterStaffRespRO.DeptId;
                    attendRegisterStaffVo.DeptName = attendRegisterStaffRespRO.DeptName;
                    attendRegisterStaffVo.StaffId = attendRegisterStaffRespRO.StaffId;
                    attendRegisterStaffVo.StaffName = attendRegisterStaffRespRO.StaffName;
                    attendRegisterStaffVo.RegTime = attendRegisterStaffRespRO.RegTime;
                    attendRegisterStaffVo.SalaryPrice = attendRegisterStaffRespRO.SalaryPrice;
                    attendRegisterStaffVo.SalaryType = attendRegisterStaffRespRO.SalaryType;
                    attendRegisterStaffVo.Phone = attendRegisterStaffRespRO.Phone;
                    attendRegisterStaffVo.Gender = attendRegisterStaffRespRO.Gender;
                    attendRegisterStaffVo.Address = attendRegisterStaffRespRO.Address;
                    attendRegisterStaffVos.Add(attendRegisterStaffVo);
                }
            }
            return BizVo.Success(attendRegisterStaffVos);
        }
        /// <summary>
        /// 
        /// 出勤登记员工
        /// 
        /// @createTime 2018-08-10 08:30:38
        /// @updatedBy
        /// @updateTime 
        /// @description 通过接口获取数据
        /// @version 1.1.0
        /// 
        /// @param regTime 出勤时间
        /// @param staffId 员工主键
        /// @param salaryType 薪资类型
        /// @return 登记员工结果
        /// </summary>
        public BizVo RegisterStaff(string regTime, string staffId, int salaryType)
        {


            // A write call that registers one staff member for regTime with the given salaryType.
            // salaryType is sent as an int and not checked here.
            var remoteResponse = AttendanceRegisterHttpService.RegisterStaff(regTime, staffId, salaryType);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            else if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }

            // The body is an envelope with no payload, so only its Code decides the result, and a
            // success carries no data.
            HttpRemote httpRemote = remoteResponse.Body;

            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }

            return BizVo.Success();
        }
        /// <summary>
        /// 
        /// 出勤批量登记员工
        /// 
        /// @createTime 2018-08-10 08:30:38
        /// @updatedBy
        /// @updateTime 
        /// @description 通过接口获取数据
        /// @version 1.1.0
        /// 
        /// @param regTime 出勤时间
        /// @param staffIds 员工主键列表
        /// @param salaryType 薪资类型
        /// 
        /// @return 登记员工结果
        /// </summary>
        public BizVo RegisterStaffBatch(string regTime, string staffIds, int salaryType)
        {


            // staffIds is a single string sent unchanged; this method does not split or check the
            // ids inside it.
            var remoteResponse = AttendanceRegisterHttpService.RegisterStaffBatch(regTime, staffIds, salaryType);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            else if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }

            HttpRemote httpRemote = remoteResponse.Body;

            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }

            // Success means the server returned code 1000 for the whole batch; no result per staff
            // member is read.
            return BizVo.Success();
        }


        /// <summary>
        /// 工资条打印
        /// </summary>
        /// <param name="staffSalaryPrintVo"></param>
        /// <returns></returns>
        public BizVo Print(StaffSalaryPrintVo staffSalaryPrintVo)
        {
            // Printer settings are read first. If that fails, its Code and Mistake are passed on
            // and nothing is drawn.
            BizVo<PurchaserConfigPrinterVo> printerBizVo = GBiz.PurchaserConfigService.GetPrinter();

            if (!printerBizVo.Flag)
            {
                return BizVo.Failure(printerBizVo.Code, printerBizVo.Mistake);
            }
            PurchaserConfigPrinterVo printVo = printerBizVo.Data;

            // Both the printer name and the driver type must be non-blank; a value made only of
            // spaces counts as missing.
            if (String.IsNullOrWhiteSpace(printVo.SmallPrinterName))
            {
                return BizVo.Failure("请在“设置”-“打印设置”中选择打印机。");
            }
            if (String.IsNullOrWhiteSpace(printVo.PrinterDriver))
            {
                return BizVo.Failure("还未设置打印机类型，请设置打印机类型");
            }

            var smallPrinterName = printVo.SmallPrinterName;
            var printerDriver = printVo.PrinterDriver;
            var pageType = printVo.SmallPageType;
            var leftMargin = printVo.SmallLeftMargin;
            var topMargin = printVo.SmallTopMargin;

            // Null margins become 0 through GetValueOrDefault, and SmallPageType is cast directly
            // to PaperWidth.
            Printer printer = PrinterFactory.GetPrinter(smallPrinterName, topMargin.GetValueOrDefault(), leftMargin.GetValueOrDefault(), (PaperWidth)pageType);
            // Landscape orientation, a dashed default pen and an actual paper width of 1250 are
            // set for every slip, whatever SmallPageType was chosen.
            printer.PrintDocument.DefaultPageSettings.Landscape = true;
            printer.PaperActualWidth = 1250;
            printer.DefaultPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            printer.PageCount = (short)1;
            printer.IsAutoRefreshRowWidth = false;
            // PageCount stays 1 unless PrinterDriver equals "SmallPrinter" exactly, a
            // case-sensitive match; only then is SmallPrinterCount used.
            if (printerDriver == "SmallPrinter")
            {
                printer.PageCount = (short)printVo.SmallPrinterCount;
            }
            else
            {
                printer.PageCount = (short)1;
            }
            Boundary boundary1 = new Boundary(0, 30, 0, 3); // 空行
            printer.PrintText("", "*", boundary1, Align.Left);
            // The title uses LocalSession.CompanyName, while the footer uses
            // staffSalaryPrintVo.CompanyName, so the two can show different text.
            String topTitle = LocalSession.CompanyName + " 工资条";
            printer.PrintText(topTitle, "auto", boundary1, 14, Align.Center);
            printer.PrintText("", "*", boundary1, Align.Right);

            // A new row followed by a horizontal line draws the top border of the table before the
            // header cells.
            printer.NewRow();
            // 标题
            Boundary boundary2 = new Boundary(0, 16, 0, 16);
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            // Each cell sits between vertical lines: one before the first cell and one after every
            // cell, so a row of twelve cells draws thirteen lines.
            printer.PrintVerticalLineWidthPen();

            // The twelve header columns are, in order, name, department, then day count, daily
            // rate and wage for full, half and early work, and finally the total. The data row
            // below must keep this order.
            printer.PrintText("姓名", "*", boundary2);
            printer.PrintVerticalLineWidthPen();

            printer.PrintText("部门", "*", boundary2);
            printer.PrintVerticalLineWidthPen();

            printer.PrintText("全工天数", "*", boundary2);
            printer.PrintVerticalLineWidthPen();

            printer.PrintText("日薪", "*", boundary2);
            printer.PrintVerticalLineWidthPen();

            printer.PrintText("全工工资", "*", boundary2);
            printer.PrintVerticalLineWidthPen();

            printer.PrintText("半工天数", "*", boundary2);
            printer.PrintVerticalLineWidthPen();

            printer.PrintText("日薪", "*", boundary2);
            printer.PrintVerticalLineWidthPen();

            printer.PrintText("半工工资", "*", boundary2);
            printer.PrintVerticalLineWidthPen();

            printer.PrintText("早工天数", "*", boundary2);
            printer.PrintVerticalLineWidthPen();

            printer.PrintText("日薪", "*", boundary2);
            printer.PrintVerticalLineWidthPen();

            printer.PrintText("早工工资", "*", boundary2);
            printer.PrintVerticalLineWidthPen();

            printer.PrintText("工资合计", "*", boundary2);
            printer.PrintVerticalLineWidthPen();

            // Two pairs of a new row and a horizontal line close the header and open the data row.
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();

            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();

            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            // Values follow the header order: AllTimeSalary fills the daily-rate column and
            // AllTimeTotalSalary the wage column, and the same holds for the Part and Early
            // values.
            printer.PrintText(CommonUtils.DefaultIfBlank(staffSalaryPrintVo.StaffName, ""), "*", boundary2);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(CommonUtils.DefaultIfBlank(staffSalaryPrintVo.DeptName, ""), "*", boundary2);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(CommonUtils.DefaultIfBlank(String.Format("{0}", staffSalaryPrintVo.AllTimeDayCount), ""), "*", boundary2);
            printer.PrintVerticalLineWidthPen();
            // The "#0.##" format prints at least one integer digit and at most two decimals and
            // drops trailing zeros, so 1234.50 prints as "1234.5", 800 as "800" and 0 as "0".
            printer.PrintText(CommonUtils.DefaultIfBlank(staffSalaryPrintVo.AllTimeSalary.ToString("#0.##") ?? "", ""), "*", boundary2);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(CommonUtils.DefaultIfBlank(staffSalaryPrintVo.AllTimeTotalSalary.ToString("#0.##") ?? "", ""), "*", boundary2);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(CommonUtils.DefaultIfBlank(String.Format(" {0}", staffSalaryPrintVo.PartTimeDayCount), ""), "*", boundary2);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(CommonUtils.DefaultIfBlank(staffSalaryPrintVo.PartTimeSalary.ToString("#0.##") ?? "", ""), "*", boundary2);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(CommonUtils.DefaultIfBlank(staffSalaryPrintVo.PartTimeTotalSalary.ToString("#0.##") ?? "", ""), "*", boundary2);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(CommonUtils.DefaultIfBlank(String.Format("{0}", staffSalaryPrintVo.EarlyTimeDayCount), ""), "*", boundary2);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(CommonUtils.DefaultIfBlank(staffSalaryPrintVo.EarlyTimeSalary.ToString("#0.##") ?? "", ""), "*", boundary2);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(CommonUtils.DefaultIfBlank(staffSalaryPrintVo.EarlyTimeTotalSalary.ToString("#0.##") ?? "", ""), "*", boundary2);
            printer.PrintVerticalLineWidthPen();
            // ActualSalary fills the total column with the same number format.
            printer.PrintText(staffSalaryPrintVo.ActualSalary.ToString("#0.##"), "*", boundary2);
            printer.PrintVerticalLineWidthPen();

            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();

            // The footer row has five cells with weights 3, 3, 2, 2 and 2, which add up to 12, the
            // same as the twelve single-'*' header columns.
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("制单单位：" + staffSalaryPrintVo.CompanyName, "3*", boundary2, Align.Left);
            printer.PrintVerticalLineWidthPen();
            // StartTime, EndTime and AccountTime are joined as they are, so their text is whatever
            // their own string form gives.
            printer.PrintText("结算范围：" + staffSalaryPrintVo.StartTime + " 至 " + staffSalaryPrintVo.EndTime, "3*", boundary2, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("结算时间：" + staffSalaryPrintVo.AccountTime, "2*", boundary2, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("制单人：" + staffSalaryPrintVo.WorkerName, "2*", boundary2, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("领款人：" + staffSalaryPrintVo.PayeeName, "2*", boundary2, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();

            // Only Start is guarded, and its exception message becomes the failure text.
            // Exceptions thrown while the layout above was built are not caught here and reach the
            // caller.
            try
            {
                printer.Start();
            }
            catch (Exception e)
            {
                return BizVo.Failure(e.Message);
            }
            return BizVo.Success();
        }
    }
}
