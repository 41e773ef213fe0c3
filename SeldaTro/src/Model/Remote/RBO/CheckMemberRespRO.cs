namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 检测会员资格返回实体
    /// </summary>
    public class CheckMemberRespRO
    {
        /// <summary>
        /// 会员身份：0-非会员；大于0表示会员
        /// </summary>
        public int? MemberType { get; set; }

        /// <summary>
        /// 有效期截至状态：0-未过期，1-即将到期，2-已经过期
        /// </summary>
        public int? Exceed { get; set; }

        /// <summary>
        /// 距离到期天数，如果是未开通则-1；如果是已开通则大于或者等于0
        /// </summary>
        public long? RemainDay { get; set; }

        /// <summary>
        /// 会员有效开始时间
        /// </summary>
        public string EffectiveStartTime { get; set; }

        /// <summary>
        /// 会员有效结束时间
        /// </summary>
        public string EffectiveEndTime { get; set; }
    }
}
