using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 产品出货信息视图实体
    /// </summary>
    public class ExchangeSaleOrderVo
    {
        /// <summary>
        /// Order ID. Sale orders name a buyer where collect orders name a farmer. TotalPrice and
        /// TotalVolume are both nullable here, unlike ExchangeCollectOrderVo where TotalPrice is a
        /// plain decimal, so code shared by both must handle null totals. ExchangeOrderItemList is
        /// null until assigned.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 订单编号
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// 客户ID
        /// </summary>
        public string BuyerId { get; set; }

        /// <summary>
        /// 客户名称
        /// </summary>
        public string BuyerName { get; set; }

        /// <summary>
        /// 客户联系方式
        /// </summary>
        public string BuyerPhone { get; set; }

        /// <summary>
        /// 货主ID
        /// </summary>
        public string ShipperId { get; set; }

        /// <summary>
        /// 货主名称
        /// </summary>
        public string ShipperName { get; set; }

        /// <summary>
        /// 产品ID
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 订单时间
        /// </summary>
        public string OrderTime { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int? Status { get; set; }

        /// <summary>
        /// 订单来源
        /// </summary>
        public int? Source { get; set; }

        /// <summary>
        /// 操作员ID
        /// </summary>
        public string WorkerId { get; set; }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string WorkerName { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 账户ID
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// 账户名称
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// 结算方式
        /// </summary>
        public int? ClearingMode { get; set; }

        /// <summary>
        /// 总体积
        /// </summary>
        public double? TotalVolume { get; set; }

        /// <summary>
        /// 总价格
        /// </summary>
        public decimal? TotalPrice { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后修改时间
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 产品明细
        /// </summary>
        public List<ExchangeSaleOrderItemVo> ExchangeOrderItemList { get; set; }
    }
}
