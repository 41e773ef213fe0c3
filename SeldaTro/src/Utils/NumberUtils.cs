/*
 * Checks optional numeric input: blank passes, and other text must parse as a decimal.
 */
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
            // Trimmed text parses with the current culture, so grouping separators and a sign are
            // accepted.
            return string.IsNullOrWhiteSpace(value) || decimal.TryParse(value.Trim(), out _);
        }
    }
}
