namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// Flattened view of stock-out items, one instance per item, with the order header repeated.
    /// Unlike the stock-in view, it carries no item Id, so rows of one order are told apart only by
    /// their item fields.
    /// </summary>
    public class StockOutOrderDescVo
    {
        /// <summary>
        /// Order Id, shared by all rows from one order.
        /// </summary>
        public string Id { get; set; }


        /// <summary>
        /// 订单号
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// 仓库Id
        /// </summary>
        public string StockId { get; set; }

        /// <summary>
        /// 仓库名称
        /// </summary>
        public string StockName { get; set; }

        /// <summary>
        /// 仓库客户Id
        /// </summary>
        public string StockCustomerId { get; set; }

        /// <summary>
        /// 仓库客户名称
        /// </summary>
        public string StockCustomerName { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public string OrderTime { get; set; }

        /// <summary>
        /// 状态(1:草稿2:完成3已取消)
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 来源（1 本机；2 导入; 3.分享（已废除,不在业务上下文中处理）;4.动态生成（已废除,不在业务上下文中处理））
        /// </summary>
        public int Source { get; set; }

        //以下为订单项相关属性


        /// <summary>
        /// 货品Id
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 货品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 货品规格Id
        /// </summary>
        public string ProductFeatureId { get; set; }

        /// <summary>
        /// 货品规格名称
        /// </summary>
        public string ProductFeatureName { get; set; }

        /// <summary>
        /// 订单项数量
        /// </summary>
        public long Amount { get; set; }

        /// <summary>
        /// 订单项规格体积
        /// </summary>
        public double SingleVolume { get; set; }

        /// <summary>
        /// 订单项总体积
        /// </summary>
        public double Volume { get; set; }

        /// <summary>
        /// 订单项总吨位
        /// </summary>
        public double Tonnage { get; set; }
    }
}
