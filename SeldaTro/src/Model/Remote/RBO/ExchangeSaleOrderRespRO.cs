using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 交易记录-销售订单
    /// </summary>
    public class ExchangeSaleOrderRespRO
    {
        /// <summary>
        /// ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 流水号
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// 采购商ID
        /// </summary>
        public string BuyerId { get; set; }

        /// <summary>
        /// 采购商姓名
        /// </summary>
        public string BuyerName { get; set; }

        /// <summary>
        /// 采购商手机号
        /// </summary>
        public string BuyerPhone { get; set; }

        /// <summary>
        /// 发货方ID
        /// </summary>
        public string ShipperId { get; set; }

        /// <summary>
        /// 发货方名称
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
        /// 订单交易时间
        /// </summary>
        public string OrderTime { get; set; }

        /// <summary>
        /// 状态,0-推送，1-登记结算
        /// </summary>
        public int? Status { get; set; }

        /// <summary>
        /// 来源：0-APP同步；1-PC端登记；2-本地登记；3-APP推送；
        /// </summary>
        public int? Source { get; set; }

        /// <summary>
        /// 工作人员ID
        /// </summary>
        public string WorkerId { get; set; }

        /// <summary>
        /// 工作人员姓名
        /// </summary>
        public string WorkerName { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 账套ID
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// 账套名称
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// 结算方式,0-欠货款；1-现金；2-其他支付方式
        /// </summary>
        public int? ClearingMode { get; set; }

        /// <summary>
        /// 总体积 斤
        /// </summary>
        public double? TotalVolume { get; set; }

        /// <summary>
        /// 总价值 元
        /// </summary>
        public decimal? TotalPrice { get; set; }

        /// <summary>
        /// 记录添加时间.格式:yyyy-MM-dd hh:mm:ss
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 记录最后修改时间.格式:yyyy-MM-dd hh:mm:ss
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 销售订单子项
        /// </summary>
        public List<ExchangeSaleOrderItemRespRO> ExchangeOrderItemList { get; set; }
    }
}
