namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 扫二维码登记信息
    /// </summary>
    public class HomeRegisterVo
    {

        /// <summary>
        /// 总登记数
        /// </summary>
        public int RegisterCount { get; set; }

        /// <summary>
        /// 总员工数
        /// </summary>
        public int StaffCount { get; set; }

        /// <summary>
        /// 当月全天登记总数
        /// </summary>
        public int AllTimeMonthCount { get; set; }

        /// <summary>
        /// 当月半天登记总数
        /// </summary>
        public int PartTimeMonthCount { get; set; }

        /// <summary>
        /// 当月超早登记总数
        /// </summary>
        public int EarlyTimeMonthCount { get; set; }
    }
}
