namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// WarnStatus uses 1 for on and 2 for off, not 0 and 1, so 0 matches neither.
    /// </summary>
    public class CheckOrderNumberVo
    {
        /// <summary>
        /// 小于指定的数量到预警
        /// </summary>
        public int WarnCount { get; set; }

        /// <summary>
        /// 是否启用到订单数量预警，1表示启动，2表示禁用
        /// </summary>
        public int WarnStatus { get; set; }
    }

    /// <summary>
    /// Same layout and WarnStatus values as CheckOrderNumberVo.
    /// </summary>
    public class CheckShipperNumberVo
    {
        /// <summary>
        /// 小于指定的数量到预警
        /// </summary>
        public int WarnCount { get; set; }

        /// <summary>
        /// 是否启用到客户端数量预警，1表示启动，2表示禁用
        /// </summary>
        public int WarnStatus { get; set; }
    }

    /// <summary>
    /// Same layout and WarnStatus values as CheckOrderNumberVo.
    /// </summary>
    public class CheckStockNumberVo
    {
        /// <summary>
        /// 小于指定的数量到预警
        /// </summary>
        public int WarnCount { get; set; }

        /// <summary>
        /// 是否启用到库存数量预警，1表示启动，2表示禁用
        /// </summary>
        public int WarnStatus { get; set; }
    }

}
