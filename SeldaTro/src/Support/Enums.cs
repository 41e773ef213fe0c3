namespace SeldaTro.Support
{
    /// <summary>
    /// 业务常量
    /// </summary>
    public static class Enums
    {
        /// <summary>
        /// 会员
        /// </summary>
        public static class MemberEnum
        {
            /// <summary>
            /// 会员类型
            /// </summary>
            public static class MemberTypeEnum
            {
                /// <summary>
                /// 普通会员（未付费）
                /// </summary>
                public const int Member = 0;
            }
        }
    }
}
