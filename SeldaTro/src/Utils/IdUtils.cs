using System;

namespace SeldaTro.Utils
{
    /// <summary>
    /// 主键生成
    /// </summary>
    public static class IdUtils
    {
        /// <summary>
        /// 32位无分隔符的GUID
        /// </summary>
        public static string SimpleGuid()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
