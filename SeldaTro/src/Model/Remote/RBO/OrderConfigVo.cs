namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// Order defaults fetched from the server. Payment uses the same codes as ClearModeLite. The
    /// warning strings map field for field onto WarningConfigLite.
    /// </summary>
    public class OrderConfigVo
    {
        /// <summary>
        /// 默认结算方式(0.不设置,1.现金,2.银行卡,3.微信,4.支付宝,5.欠款)
        /// </summary>
        public int Payment { get; set; }
        /// <summary>
        /// 不同规格的预设定单只体积,多个规格用英文逗号分隔(规格ID:单只体积~规格ID:单只体积)
        /// </summary>
        public string PrepareSinglePriceConfig { get; set; }

        /// <summary>
        /// 数量-客户端预警提示
        /// </summary>
        public string AmountWarning { get; set; }

        /// <summary>
        /// 单价-客户端预警提示
        /// </summary>
        public string PriceWarning { get; set; }

        /// <summary>
        /// 体积-客户端预警提示
        /// </summary>
        public string VolumeWarning { get; set; }

        /// <summary>
        /// 库存变化-客户端预警提示
        /// </summary>
        public string RemnantVolumeWarning { get; set; }
    }
}
