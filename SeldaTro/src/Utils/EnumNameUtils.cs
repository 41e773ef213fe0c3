/*
 * Turns an order-source code into its display text.
 */
namespace SeldaTro.Utils
{
    /// <summary>
    /// 枚举值的名称
    /// </summary>
    public static class EnumNameUtils
    {
        /// <summary>
        /// 订单来源名称（0-APP同步；1-PC端登记；2-本地登记；3-APP推送）
        /// </summary>
        public static string GetNameFromSource(int? source)
        {
            // Null and any code outside 0 to 3 fall to the default branch and give an empty
            // string, never null.
            switch (source)
            {
                case 0: return "APP同步";
                case 1: return "PC端登记";
                case 2: return "本地登记";
                case 3: return "APP推送";
                default: return "";
            }
        }
    }
}
