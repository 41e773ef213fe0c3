/*
 * Small string helpers: blank defaults, phone masking, and a lowercase hex MD5 digest of UTF-8
 * text, which MachineCodeUtils also uses to hash adapter addresses.
 */
using System.Security.Cryptography;
using System.Text;

namespace SeldaTro.Utils
{
    /// <summary>
    /// 通用工具
    /// </summary>
    public static class CommonUtils
    {
        /// <summary>
        /// 为空白时取默认值
        /// </summary>
        public static string DefaultIfBlank(string value, string defaultValue)
        {
            // Null, empty or whitespace-only input yields the default; anything else comes back
            // untrimmed.
            return string.IsNullOrWhiteSpace(value) ? defaultValue : value;
        }

        /// <summary>
        /// MD5摘要（32位小写）
        /// </summary>
        public static string GenerateMD5(string text)
        {
            using (var md5 = MD5.Create())
            {
                var sb = new StringBuilder();
                // Each of the 16 hash bytes becomes two lowercase hex digits, giving 32
                // characters.
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// 隐藏手机号中间四位
        /// </summary>
        public static string HidePhone(string phone)
        {
            if (phone == null || phone.Length < 11)
            {
                return phone;
            }
            // Keeps the first three and last four characters, so 12345678901 becomes 123****8901;
            // longer input has its whole middle replaced by the four asterisks.
            return phone.Substring(0, 3) + "****" + phone.Substring(phone.Length - 4);
        }
    }
}
