/*
 * Formats value types to text with their default format and the current culture; the nullable
 * overload maps null to a value the caller chooses.
 */
using System;

namespace Valnetia.SDK.Extension
{
    /// <summary>
    /// 数值扩展：转为字符串
    /// </summary>
    public static class NumberExtension
    {
        /// <summary>
        /// 数值转为字符串
        /// </summary>
        public static string ToStr<T>(this T value) where T : struct, IFormattable
        {
            // Passing null, null selects the general format and the current culture, so 1234.5
            // prints with the culture's decimal mark and no grouping.
            return value.ToString(null, null);
        }

        /// <summary>
        /// 可空数值转为字符串（不取整），空值返回 emptyValue（默认 null）
        /// </summary>
        public static string ToStr<T>(this T? value, string emptyValue = null) where T : struct, IFormattable
        {
            return value.HasValue ? value.Value.ToString(null, null) : emptyValue;
        }
    }
}
