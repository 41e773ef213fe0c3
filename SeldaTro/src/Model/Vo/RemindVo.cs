namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 日程安排
    /// </summary>
    public class RemindVo
    {
        /// <summary>
        /// 主键编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        public string RegTime { get; set; }

        /// <summary>
        /// 星期几
        /// </summary>
        public string RegTimeWeek { get; set; }

        /// <summary>
        /// 执行开始时间
        /// </summary>
        public string ExecuteStartTime { get; set; }

        /// <summary>
        /// 执行结束时间
        /// </summary>
        public string ExecuteEndTime { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 提示级别(0:一般,1:重要,2:紧急)
        /// </summary>
        public int? RemindLevel { get; set; }

        /// <summary>
        /// 提示开关(0:关闭,1:开启)
        /// </summary>
        public int? RemindOpen { get; set; }

        /// <summary>
        /// 提示分钟
        /// </summary>
        public int? RemindMinute { get; set; }

        /// <summary>
        /// 提示频率(0:一次,1:每天,2:每周,3:每月,4:每年,5:指定日期)
        /// </summary>
        public int? RemindFrequency { get; set; }

        /// <summary>
        /// 状态(0:待办,1:完成,2:取消)
        /// </summary>
        public int? Status { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 删除标识
        /// </summary>
        public int? Deleted { get; set; }
    }
}
