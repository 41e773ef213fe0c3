namespace SeldaTro.Model.Remote.RDTO
{
    public class RemindAddReqRO
    {

        /// <summary>
        /// 定时器时间
        /// </summary>
        public string RegTime { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 提醒级别（1 普通 2 急件 ）
        /// </summary>
        public int RemindLevel { get; set; }

        /// <summary>
        /// 开启提醒（1 开启 0 不开启 ）
        /// </summary>
        public int RemindOpen { get; set; }

        /// <summary>
        /// 对应的分钟数 
        /// </summary>
        public int RemindMinute { get; set; }

        /// <summary>
        /// 震动次数（只有急件才有）
        /// </summary>
        public int RemindFrequency { get; set; }

    }
}
