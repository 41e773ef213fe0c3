/*
 * Null and blank helpers for plain strings.
 */
namespace SeldaTro.Utils
{
    /// <summary>
    /// 字符串工具
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// 为null时取默认值
        /// </summary>
        public static string DefaultOfNull(string value, string defaultValue)
        {
            // Only null is replaced; an empty or whitespace string is returned as is, unlike
            // CommonUtils.DefaultIfBlank.
            return value ?? defaultValue;
        }

        /// <summary>
        /// 是否为空白
        /// </summary>
        public static bool IsBlank(string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }
    }
}
