namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 农户信息
    /// </summary>
    public class FarmerVo
    {
        public string Id { get; set; }

        /// <summary>
        /// 农户名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 农户电话
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 交易单数
        /// </summary>
        public long ExchangeOrderCount { get; set; }

        /// <summary>
        /// 交易体积
        /// </summary>
        public double ExchangeOrderVolume { get; set; }

        /// <summary>
        /// 交易金额
        /// </summary>
        public decimal ExchangeOrderPrice { get; set; }

        /// <summary>
        /// 最后交易时间
        /// </summary>
        public string ExchangeLastTime { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 是否删除（0未删除，1已删除）
        /// </summary>
        public int Deleted { get; set; }
    }
}
