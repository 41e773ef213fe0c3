/*
 * Supplies the fixed option sets that UI pickers bind to. Static read-only tables cover calendar
 * parts, status, gender, reminders, trace text and label sizes, and instance methods build
 * name/value lists through Create. The static tables are built once, on first use of the type, and
 * are shared by every caller, so changing their contents changes them everywhere. The year table
 * is computed from today's date at that point: if the current year is Y, its keys run from Y down
 * to Y - 9. Hours and minutes are padded to two digits, so 5 becomes "05". The list methods build
 * a fresh collection on each call, so callers may edit what they get.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;

namespace SeldaTro.Service
{
    /// <summary>
    /// 数据常量服务：界面下拉选项与固定名称
    /// </summary>
    [InjectService]
    public class DataConstantService
    {
        #region 静态常量
        /// <summary>
        /// 农历日名称（下标为农历日）
        /// </summary>
        public static readonly string[] DayLunarNames =
        {
            "", "初一", "初二", "初三", "初四", "初五", "初六", "初七", "初八", "初九", "初十",
            "十一", "十二", "十三", "十四", "十五", "十六", "十七", "十八", "十九", "二十",
            "廿一", "廿二", "廿三", "廿四", "廿五", "廿六", "廿七", "廿八", "廿九", "三十"
        };

        /// <summary>
        /// 年份（近十年）
        /// </summary>
        public static readonly Dictionary<int, string> YearDictionary =
            Enumerable.Range(DateTime.Today.Year - 9, 10).Reverse().ToDictionary(y => y, y => y + "年");

        /// <summary>
        /// 月份
        /// </summary>
        public static readonly Dictionary<int, string> MonthDictionary = Enumerable.Range(1, 12).ToDictionary(m => m, m => m + "月");

        /// <summary>
        /// 小时
        /// </summary>
        public static readonly Dictionary<int, string> HourDictionary = Enumerable.Range(0, 24).ToDictionary(h => h, h => h.ToString("00"));

        /// <summary>
        /// 分钟
        /// </summary>
        public static readonly Dictionary<int, string> MinuteDictionary = Enumerable.Range(0, 60).ToDictionary(m => m, m => m.ToString("00"));

        /// <summary>
        /// 状态
        /// </summary>
        public static readonly Dictionary<int, string> StatusDictionary = new Dictionary<int, string> { { 1, "启用" }, { 0, "停用" } };

        /// <summary>
        /// 性别(0保密,1男,2女)
        /// </summary>
        public static readonly Dictionary<int, string> GenderDictionary = new Dictionary<int, string> { { 1, "男" }, { 2, "女" }, { 0, "保密" } };

        /// <summary>
        /// 提前提醒的时间（名称 - 分钟数）
        /// </summary>
        public static readonly Dictionary<string, int> RemindPreHintTimeDictionary = new Dictionary<string, int>
        {
            { "3分钟", 3 }, { "5分钟", 5 }, { "10分钟", 10 }, { "15分钟", 15 }, { "30分钟", 30 }, { "1小时", 60 }, { "1天", 1440 }
        };

        /// <summary>
        /// 提醒频率(0:一次,1:每天,2:每周,3:每月,4:每年,5:指定日期)
        /// </summary>
        public static readonly Dictionary<string, int> RemindFrequencyDictionary = new Dictionary<string, int>
        {
            { "一次", 0 }, { "每天", 1 }, { "每周", 2 }, { "每月", 3 }, { "每年", 4 }, { "指定日期", 5 }
        };

        /// <summary>
        /// 追溯路线的默认文字（#省市县镇、#公司名称 在界面替换）
        /// </summary>
        public static readonly Dictionary<string, int> TrackTextDictionary = new Dictionary<string, int>
        {
            { "商品产自#省市县镇", 1 }, { "#公司名称 采收入库", 2 }, { "#公司名称 分拣包装", 3 }, { "#公司名称 发货运输", 4 }, { "商品到达销售网点", 5 }
        };

        /// <summary>
        /// 追溯标签尺寸
        /// </summary>
        public static readonly Dictionary<string, int> PrinterSizeDictionary = new Dictionary<string, int> { { "60×40mm", 1 }, { "80×50mm", 2 } };
        #endregion

        /// <summary>
        /// 登录设备
        /// </summary>
        public List<DataConstantVo> GetLoginDevices()
        {
            // Arguments are read as name then value, giving three entries. The all-devices entry
            // carries -1, which keeps it apart from the real device codes 1 and 2.
            return Create("全部设备", "-1", "电脑客户端", "1", "手机APP", "2");
        }

        /// <summary>
        /// 抹零方式（1 直接抹零 2 四舍五入 3 逢分进位）
        /// </summary>
        public List<DataConstantVo> GetClearModes()
        {
            // Values 1 to 3 match the clearingMode cases handled by CalcUtils.MultiplyValue. Any
            // other value falls through to rounding to the cent there.
            return Create("直接抹零", "1", "四舍五入", "2", "逢分进位", "3");
        }

        /// <summary>
        /// 订单类型：1-收购订单；2-销售订单
        /// </summary>
        public List<DataConstantVo> GetOrderTypes()
        {
            // The codes are numeric, but the values are strings here, so callers parse or compare
            // them as text.
            return Create("收购订单", "1", "销售订单", "2");
        }

        /// <summary>
        /// 交易次数范围（值为“起,止”，-1表示不限）
        /// </summary>
        public List<DataConstantVo> GetBizCounts()
        {
            // Each value packs both bounds. For example, "11,50" splits into 11 and 50, "51,-1"
            // leaves the upper bound open, and "0,0" selects exactly zero trades.
            return Create("全部", "-1,-1", "无交易", "0,0", "1-10次", "1,10", "11-50次", "11,50", "50次以上", "51,-1");
        }

        /// <summary>
        /// 启用状态
        /// </summary>
        public Dictionary<string, int> GetEnableDictionary()
        {
            // A new dictionary is built on every call, so edits by one caller do not leak into
            // another, unlike the shared static tables above.
            return new Dictionary<string, int> { { "启用", 1 }, { "禁用", 0 } };
        }

        /// <summary>
        /// Turns a flat argument list into entries by pairing neighbours. With 6 arguments, i takes
        /// 0, 2 and 4, and entries are built from indices (0,1), (2,3) and (4,5). The argument
        /// count must be even; with an odd count, the last i + 1 would point past the end of the
        /// array.
        /// </summary>
        private static List<DataConstantVo> Create(params string[] nameValues)
        {
            var list = new List<DataConstantVo>();
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                list.Add(new DataConstantVo { DataName = nameValues[i], DataValue = nameValues[i + 1] });
            }
            return list;
        }
    }
}
