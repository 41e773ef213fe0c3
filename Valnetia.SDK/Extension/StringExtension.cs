/*
 * Extension methods for blank checks and lenient number parsing; each converter trims, parses with
 * the current culture and returns the supplied default instead of throwing.
 */
using System.Globalization;

namespace Valnetia.SDK.Extension
{
    /// <summary>
    /// 字符串扩展：空白判断与数值转换
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// 是否为空或空白
        /// </summary>
        public static bool IsBlank(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// 是否非空白
        /// </summary>
        public static bool IsNoneBlank(this string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// 是否不是数字
        /// </summary>
        public static bool IsNotNumber(this string value)
        {
            // Null, empty and unparsable text all count as not a number; NumberStyles.Number
            // already allows surrounding spaces, grouping separators and a sign.
            return !decimal.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out _);
        }

        /// <summary>
        /// 转为 int，无法转换时返回默认值
        /// </summary>
        public static int ToInt(this string value, int defaultValue = 0)
        {
            // NumberStyles.Integer accepts a sign and spaces but no separators, so "1,000",
            // out-of-range text such as "3000000000" and null all give defaultValue.
            return int.TryParse(value?.Trim(), NumberStyles.Integer, CultureInfo.CurrentCulture, out int result) ? result : defaultValue;
        }

        /// <summary>
        /// 转为 long，无法转换时返回默认值
        /// </summary>
        public static long ToLong(this string value, long defaultValue = 0)
        {
            return long.TryParse(value?.Trim(), NumberStyles.Integer, CultureInfo.CurrentCulture, out long result) ? result : defaultValue;
        }

        /// <summary>
        /// 转为 decimal，无法转换时返回默认值
        /// </summary>
        public static decimal ToDecimal(this string value, decimal defaultValue = 0)
        {
            // NumberStyles.Number reads "1,234.5" as 1234.5 under a culture with comma grouping
            // and a dot decimal; under another culture the same text can give a different value or
            // the default.
            return decimal.TryParse(value?.Trim(), NumberStyles.Number, CultureInfo.CurrentCulture, out decimal result) ? result : defaultValue;
        }

        /// <summary>
        /// 转为 double，无法转换时返回默认值
        /// </summary>
        public static double ToDouble(this string value, double defaultValue = 0)
        {
            // Float adds exponents, so "1e3" gives 1000, and AllowThousands adds grouping
            // separators.
            return double.TryParse(value?.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out double result) ? result : defaultValue;
        }
    }
}
