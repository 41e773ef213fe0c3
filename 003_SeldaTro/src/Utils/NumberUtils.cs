using System.Globalization;

namespace SeldaTro.Utils
{
    /// <summary>
    /// 数字校验
    /// </summary>
    public static class NumberUtils
    {
        /// <summary>
        /// 为空白或是数字
        /// </summary>
        public static bool IsNumericWithBlank(string value)
        {
            return string.IsNullOrWhiteSpace(value) || decimal.TryParse(value.Trim(), out _);
        }

        /// <summary>
        /// 为空白或是件数（只有数字的整数，不带符号、小数点与千分位）
        /// </summary>
        public static bool IsAmountWithBlank(string value)
        {
            return string.IsNullOrWhiteSpace(value) || long.TryParse(value.Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out _);
        }
    }
}
