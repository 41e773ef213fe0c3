/*
 * Validates input text with regular expressions: phone numbers, and digit-only strings that must
 * also fit in a long.
 */
using System.Text.RegularExpressions;

namespace SeldaTro.Utils
{
    /// <summary>
    /// 输入校验
    /// </summary>
    public static class CheckUtils
    {
        /// <summary>
        /// 是否手机号或固定电话
        /// </summary>
        public static bool CheckPhone(string phone)
        {
            // Trimmed text must be an 11-digit mobile starting with 1 then 3 to 9, or a landline
            // of 0, two or three area digits, an optional hyphen and seven or eight digits; null
            // fails.
            return phone != null && Regex.IsMatch(phone.Trim(), @"^(1[3-9]\d{9}|0\d{2,3}-?\d{7,8})$");
        }

        /// <summary>
        /// 是否全为数字（0-9，不超出 long 的范围）
        /// </summary>
        public static bool IsNumeric(string value)
        {
            long number;
            // The regex rejects signs and spaces that long.TryParse would accept, and TryParse
            // then rejects digit runs above long.MaxValue.
            return value != null && Regex.IsMatch(value, "^[0-9]+$") && long.TryParse(value, out number);
        }
    }
}
