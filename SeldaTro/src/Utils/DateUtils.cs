/*
 * Date helpers built on DateTime.Today and the fixed "yyyy-MM-dd" pattern. The string overloads
 * parse text back, and YmhHmsToYmh chains ToDateTime into FormatYmh to cut a date-time string down
 * to its date.
 */
using System;
using System.Globalization;

namespace SeldaTro.Utils
{
    /// <summary>
    /// 日期工具
    /// </summary>
    public static class DateUtils
    {
        /// <summary>
        /// 今天（不含时间）
        /// </summary>
        public static DateTime ToDay()
        {
            return DateTime.Today;
        }

        /// <summary>
        /// 今天的“年-月-日”文本
        /// </summary>
        public static string ToDayCharYmh()
        {
            return FormatYmh(DateTime.Today);
        }

        /// <summary>
        /// 格式化为“年-月-日”
        /// </summary>
        public static string FormatYmh(DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// 格式化为“年-月-日”，无日期时为 null
        /// </summary>
        public static string FormatYmh(this DateTime? dateTime)
        {
            return dateTime?.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// 按格式格式化
        /// </summary>
        public static string Format(DateTime dateTime, string format)
        {
            return dateTime.ToString(format);
        }

        /// <summary>
        /// 文本转日期（无法解析时为最小值）
        /// </summary>
        public static DateTime ToDateTime(string text)
        {
            // TryParse leaves DateTime.MinValue on failure, so null or unparsable text returns the
            // minimum date without throwing; parsing follows the current culture.
            DateTime.TryParse(text, out DateTime dateTime);
            return dateTime;
        }

        /// <summary>
        /// 按格式将文本转日期
        /// </summary>
        public static DateTime ToDateTime(string text, string format)
        {
            // Unlike the one-argument overload, text that does not match the format throws
            // FormatException; the invariant culture keeps month names and separators independent
            // of machine settings.
            return DateTime.ParseExact(text, format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// “年-月-日 时:分:秒”转“年-月-日”
        /// </summary>
        public static string YmhHmsToYmh(this string text)
        {
            // Blank input is returned unchanged; other text goes through ToDateTime, so a parsable
            // date-time loses its time part, and text that does not parse gives the formatted
            // DateTime.MinValue.
            return string.IsNullOrWhiteSpace(text) ? text : FormatYmh(ToDateTime(text));
        }

        /// <summary>
        /// 今年第一天
        /// </summary>
        public static DateTime BeginOfCurrentYear()
        {
            return new DateTime(DateTime.Today.Year, 1, 1);
        }

        /// <summary>
        /// 今年最后一天
        /// </summary>
        public static DateTime EndOfCurrentYear()
        {
            // The time part is midnight, so this marks the start of the last day of the year, not
            // its end.
            return new DateTime(DateTime.Today.Year, 12, 31);
        }
    }
}
