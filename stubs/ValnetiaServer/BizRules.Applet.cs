// 后端服务器的替身（stand-in）：小应用（Applet/*）的业务规则：考勤登记与统计、部门人数、通讯录分组次序、群发短信、
// 记账客户、溯源码打印与扫码统计。
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using static ValnetiaServer.StandInServer;
using static ValnetiaServer.RecordStore;

namespace ValnetiaServer
{
    internal partial class BizRules
    {
        /// <summary>
        /// 考勤类型 1 全天、2 半天、3 早班，对应部门工资字段的前缀
        /// </summary>
        private static readonly string[] Shifts = { "AllTime", "PartTime", "EarlyTime" };

        private JToken Applet(Session session, string mapping, string action, JObject req, List<JObject> list, out bool handled)
        {
            handled = true;
            var staffs = _records.List(session.Tenant, "Applet/Staff");
            var registers = _records.List(session.Tenant, "Applet/Register");
            var depts = _records.List(session.Tenant, "Applet/Dept");
            foreach (var dept in depts) dept["StaffCount"] = staffs.Count(s => Str(s, "DeptId") == dept["Id"].ToString());
            foreach (var staff in staffs) staff["RegisterCount"] = registers.Count(r => Str(r, "StaffId") == staff["Id"].ToString());
            _records.Join(session.Tenant, registers.Concat(staffs));
            string Field(string name) => Str(req, name);
            var keyed = Match(staffs, new JObject { ["keyword"] = req["keyword"] });
            var scans = Match(_records.List(session.Tenant, "Applet/TrackScan"), req);
            if (mapping == "Applet/TallyPayee" || mapping == "Applet/TallyPayer")
            {
                var total = 0m;
                foreach (var r in list.OrderBy(r => Str(r, "TraderTime")).ThenBy(r => (long)r["Id"])) r["AccumulateMoney"] = total += Decimal(r, "Money");
            }
            foreach (var contact in _records.List(session.Tenant, "Applet/PhoneBook").Where(c => Int(c, "PhoneBookGroupId", 0) == 0)) contact["PhoneBookGroupName"] = "未分组";
            switch (mapping + "/" + action)
            {
                case "Applet/SmsGroup/send":
                    req["SendTime"] = Now();
                    req["SmsGroupReceiverList"] = req["ReceiverList"] ?? new JArray();
                    req.Remove("ReceiverList");
                    foreach (var receiver in req["SmsGroupReceiverList"]) (receiver["Status"], receiver["SendTime"]) = (1, req["SendTime"]);
                    req["TotalSenderCount"] = req["SmsGroupReceiverList"].Count();
                    break;
                case "Applet/TallyPayee/add":
                case "Applet/TallyPayee/edit":
                case "Applet/TallyPayer/add":
                case "Applet/TallyPayer/edit":
                    req["TraderId"] = Trader(session, "Applet/TallyTrader", Field("TraderName"), Field("TraderPhone"))["Id"];
                    break;
                case "Applet/TallyPayee/list":
                case "Applet/TallyPayer/list":
                    Number(Match(list, req), "Serial");
                    break;
                case "Applet/PhoneBook/list" when Field("phoneBookGroupId") == "0":
                case "Applet/PhoneBook/listExport" when Field("phoneBookGroupId") == "0":
                    _records.Join(session.Tenant, list);
                    return Listed(_server, action, Match(list, req).Where(c => Int(c, "PhoneBookGroupId", 0) == 0).ToList(), req);
                case "Applet/Notepad/list":
                    return Page(Match(list, req).OrderBy(n => Int(n, "Top", 0)).ToList(), req);
                case "Applet/TallyTrader/list":
                    foreach (var trader in list)
                    {
                        foreach (var kind in new[] { "TallyPayee", "TallyPayer" })
                        {
                            var own = _records.List(session.Tenant, "Applet/" + kind).Where(r => Str(r, "TraderId") == trader["Id"].ToString()).ToList();
                            trader[kind + "Number"] = own.Count;
                            trader[kind + "Money"] = own.Sum(r => Decimal(r, "Money"));
                        }
                        trader["TallyDifferMoney"] = (decimal)trader["TallyPayeeMoney"] - (decimal)trader["TallyPayerMoney"];
                    }
                    break;
                case "Applet/TrackSys/video":
                    throw new Refusal("替身服务器上没有介绍视频");
                case "Applet/TrackPrint/print":
                {
                    var print = _records.Add(session, list, new JObject
                    {
                        ["ProductName"] = req["ProductName"], ["EnterpriseName"] = req["EnterpriseName"], ["PrintCount"] = req["PrintCount"],
                        ["ProductBatchNumber"] = DateTime.Now.ToString("yyyyMMddHHmmss") + _random.Next(100, 1000)
                    });
                    var items = _records.List(session.Tenant, "Applet/TrackPrint/item");
                    return new JArray(Enumerable.Range(0, Int(req, "PrintCount", 0)).Select(i => _records.Add(session, items, new JObject
                    {
                        ["TrackPrintId"] = print["Id"], ["PrintCode"] = Guid.NewGuid().ToString("N"), ["AntiFakeNumber"] = _random.Next(10000000, 100000000).ToString(),
                        ["ProductAddress"] = Field("ProductProvinceName") + Field("ProductCityName") + Field("ProductDistrictName"), ["QualityExpiration"] = req["QualityExpiration"]
                    })["Id"]));
                }
                case "Applet/TrackPrint/item":
                    return new JArray(_records.List(session.Tenant, "Applet/TrackPrint/item").Where(i => i["TrackPrintId"].ToString() == Field("trackPrintId")));
                case "Applet/TrackPrint/detail":
                {
                    var item = (JObject)Find(_records.List(session.Tenant, "Applet/TrackPrint/item"), Field("trackPrintItemId")).DeepClone();
                    item["TrackPrint"] = Find(list, item["TrackPrintId"].ToString());
                    return item;
                }
                case "Applet/TrackScan/productReport":
                    return Counted(scans, s => (string)s["ProductName"], s => new JObject { ["ProductName"] = s["ProductName"] });
                case "Applet/TrackScan/regionReport":
                case "Applet/TrackData/sumProvince":
                    return Counted(scans, s => (string)s["ProvinceCode"], s => new JObject { ["RegionCode"] = s["ProvinceCode"], ["RegionName"] = s["ProvinceName"] });
                case "Applet/TrackData/sumCounty":
                    return Counted(scans, s => s["ProvinceCode"] + "|" + s["CityName"] + s["DistrictName"], s => new JObject
                    {
                        ["ProvinceCode"] = s["ProvinceCode"], ["ProvinceName"] = s["ProvinceName"], ["Address"] = s["CityName"] + "" + s["DistrictName"]
                    });
                case "Applet/TrackData/sumTrend":
                    return Counted(scans, s => Day((string)s["ScanTime"]), s => new JObject { ["ScanTime"] = Day((string)s["ScanTime"]) });
                case "Applet/TrackData/sumHeader":
                    return new JObject
                    {
                        ["TotalScanCount"] = scans.Count, ["TotalScanPersonCount"] = scans.Select(s => s["AntiFakeNumber"].ToString()).Distinct().Count(),
                        ["TotalScanRegionCount"] = scans.Select(s => s["ProvinceCode"].ToString()).Distinct().Count(),
                        ["TotalPrintCount"] = Match(_records.List(session.Tenant, "Applet/TrackPrint"), req).Sum(p => Int(p, "PrintCount", 0))
                    };
                case "Applet/PhoneBookGroup/add":
                    req["Sequence"] = list.Select(g => Int(g, "Sequence", 0)).DefaultIfEmpty(0).Max() + 1;
                    break;
                case "Applet/PhoneBookGroup/simpleList":
                    return new JArray(list.OrderBy(g => Int(g, "Sequence", 0)));
                case "Applet/PhoneBookGroup/move":
                {
                    var ordered = list.OrderBy(g => Int(g, "Sequence", 0)).ToList();
                    var at = ordered.IndexOf(Find(list, Field("id")));
                    var other = at + (Field("direction") == "1" ? 1 : -1);
                    if (other < 0 || other >= ordered.Count) return null;
                    var sequence = ordered[at]["Sequence"];
                    ordered[at]["Sequence"] = ordered[other]["Sequence"];
                    ordered[other]["Sequence"] = sequence;
                    return null;
                }
                case "Applet/Register/registerStaff":
                case "Applet/Register/registerStaffBatch":
                {
                    var day = Day(Field("regTime"));
                    var type = Int(req, "salaryType", -1);
                    foreach (var staff in (Field("staffId") ?? Field("staffIds") ?? "").Split(',').Select(id => Find(staffs, id)).ToList())
                    {
                        registers.RemoveAll(r => Str(r, "StaffId") == staff["Id"].ToString() && Str(r, "RegTime") == day);
                        if (type < 1 || type > 3) continue;
                        var dept = Find(depts, Str(staff, "DeptId"), false);
                        _records.Add(session, registers, new JObject
                        {
                            ["StaffId"] = staff["Id"].ToString(), ["DeptId"] = staff["DeptId"], ["RegTime"] = day, ["SalaryType"] = type,
                            ["SalaryPrice"] = dept == null ? 0m : Decimal(dept, Shifts[type - 1] + "Salary"), ["Phone"] = staff["Phone"],
                            ["Gender"] = staff["Gender"], ["Address"] = staff["Address"], ["CreateTime"] = Now()
                        });
                    }
                    return null;
                }
                case "Applet/Register/registerStaffList":
                    return Page(keyed.Select(staff =>
                    {
                        var register = registers.FirstOrDefault(r => Str(r, "StaffId") == staff["Id"].ToString() && Str(r, "RegTime") == Day(Field("regTime")));
                        return new JObject(staff.Properties())
                        {
                            ["StaffId"] = staff["Id"], ["StaffName"] = staff["Name"], ["RegTime"] = Day(Field("regTime")), ["SalaryType"] = register?["SalaryType"], ["SalaryPrice"] = register?["SalaryPrice"]
                        };
                    }).ToList(), req);
                case "Applet/Register/registerList":
                {
                    var found = Match(registers, new JObject { ["keyword"] = req["keyword"], ["StaffId"] = req["staffId"] })
                        .Where(r => Field("regTime") == null || Str(r, "RegTime") == Day(Field("regTime")));
                    return Page(found.OrderBy(r => Str(r, "RegTime")).Select(Dated).ToList(), req);
                }
                case "Applet/Register/scan":
                    return new JArray(In(registers, Field("scanTime")).GroupBy(r => Str(r, "RegTime")).OrderBy(g => g.Key).Select(g => new JObject
                    {
                        ["Date"] = g.Key, ["RegisterCount"] = g.Count(), ["UserId"] = session.UserId, ["UserName"] = session.UserName, ["AttendList"] = new JArray(g)
                    }));
                case "Applet/Register/staStaffMonthList":
                    return new JArray(keyed.Select(staff => Totals(staff, depts, In(registers, Field("scanMonth")), "StaffAttendDateList", rs => rs.Select(Dated))));
                case "Applet/Register/staStaffYearList":
                    return new JArray(keyed.Select(staff => Totals(staff, depts, In(registers, Field("scanYear")), "StaffAttendMonthList",
                        rs => Enumerable.Range(1, 12).Select(m => new JObject { ["Month"] = m, ["AttendCount"] = rs.Count(r => DateTime.Parse(r["RegTime"].ToString()).Month == m) }))));
                case "Applet/Register/salaryByMonthList":
                    return new JArray(keyed.Select(staff => Totals(staff, depts, In(registers, Field("scanMonth")), null, null)));
                case "Applet/Register/salaryByYearList":
                    return new JArray(keyed.Select(staff => Totals(staff, depts, In(registers, Field("scanYear")), null, null)));
                case "Applet/Register/home":
                {
                    var month = In(registers, DateTime.Today.ToString("yyyy-MM"));
                    var home = new JObject { ["RegisterCount"] = In(registers, Day(null)).Count, ["StaffCount"] = staffs.Count };
                    for (var i = 0; i < 3; i++) home[Shifts[i] + "MonthCount"] = month.Count(r => Int(r, "SalaryType", 0) == i + 1);
                    return home;
                }
            }
            handled = false;
            return null;
        }

        /// <summary>
        /// 扫码按 key 分组计数：row 给出组的字段，另有 ScanCount 与占比 Proportion（%）
        /// </summary>
        private static JArray Counted(List<JObject> scans, Func<JObject, string> key, Func<JObject, JObject> row)
        {
            return new JArray(scans.GroupBy(key).OrderBy(g => g.Key).Select(g =>
            {
                var counted = row(g.First());
                counted["ScanCount"] = g.Count();
                counted["Proportion"] = g.Count() * 100 / scans.Count;
                return counted;
            }));
        }

        /// <summary>
        /// 有人用手机扫了打印出的溯源码（扫码在外部）：为打印它的账号记下一次扫码
        /// </summary>
        public void Scan(string printCode, string provinceCode, string provinceName, string cityName, string districtName)
        {
            var item = _records.All("Applet/TrackPrint/item").FirstOrDefault(p => (string)p.Value["PrintCode"] == printCode);
            if (item.Value == null) throw new Refusal("溯源码不存在");
            var print = Find(_records.List(item.Key, "Applet/TrackPrint"), item.Value["TrackPrintId"].ToString());
            _records.Add(null, _records.List(item.Key, "Applet/TrackScan"), new JObject
            {
                ["ScanTime"] = Now(), ["TrackPrintItemId"] = item.Value["Id"], ["ProductName"] = print["ProductName"], ["ProductBatchNumber"] = print["ProductBatchNumber"],
                ["AntiFakeNumber"] = item.Value["AntiFakeNumber"], ["EnterpriseName"] = print["EnterpriseName"], ["ProvinceCode"] = provinceCode, ["ProvinceName"] = provinceName,
                ["CityName"] = cityName, ["DistrictName"] = districtName, ["PrintTime"] = print["AddTime"]
            });
        }

        /// <summary>
        /// 日期部分 yyyy-MM-dd（空为今天）
        /// </summary>
        private static string Day(string time)
        {
            return (time == null ? DateTime.Today : DateTime.Parse(time)).ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// 登记日期以 period（年、年-月、日）开头的登记
        /// </summary>
        private static List<JObject> In(List<JObject> registers, string period)
        {
            return registers.Where(r => period != null && Str(r, "RegTime").StartsWith(period)).ToList();
        }

        /// <summary>
        /// 登记加上星期几
        /// </summary>
        private static JObject Dated(JObject register)
        {
            return new JObject(register.Properties()) { ["RegTimeWeek"] = "星期" + "日一二三四五六"[(int)DateTime.Parse(register["RegTime"].ToString()).DayOfWeek] };
        }

        /// <summary>
        /// 一名员工在期间内的考勤合计：各类工资标准、天数、工资合计与实发，details 不为空时附上明细
        /// </summary>
        private static JObject Totals(JObject staff, List<JObject> depts, List<JObject> registers, string listName, Func<List<JObject>, IEnumerable<JObject>> details)
        {
            var own = registers.Where(r => Str(r, "StaffId") == staff["Id"].ToString()).OrderBy(r => Str(r, "RegTime")).ToList();
            var totals = new JObject { ["StaffId"] = staff["Id"], ["StaffName"] = staff["Name"], ["DeptId"] = staff["DeptId"], ["DeptName"] = staff["DeptName"] };
            var dept = Find(depts, Str(staff, "DeptId"), false);
            for (var i = 0; i < 3; i++)
            {
                var shift = own.Where(r => Int(r, "SalaryType", 0) == i + 1).ToList();
                totals[Shifts[i] + "Salary"] = dept == null ? 0m : Decimal(dept, Shifts[i] + "Salary");
                totals[Shifts[i] + "Number"] = totals[Shifts[i] + "DayCount"] = shift.Count;
                totals[Shifts[i] + "TotalSalary"] = shift.Sum(r => Decimal(r, "SalaryPrice"));
            }
            totals["ActualSalary"] = own.Sum(r => Decimal(r, "SalaryPrice"));
            if (listName != null) totals[listName] = new JArray(details(own));
            return totals;
        }
    }
}
