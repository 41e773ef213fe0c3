using System;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 农产品采收订单
    /// </summary>
    public class ExchangeCollectOrderExcelVo
    {
        /// <summary>
        /// 来源(0:实体店;1:农特APP;2:农夫APP;3:网站)
        /// </summary>
        public string SourceName { get; set; }

        /// <summary>
        /// 订单编号
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// 农户编号
        /// </summary>
        public string FarmerId { get; set; }

        /// <summary>
        /// 农户名称
        /// </summary>
        public string FarmerName { get; set; }

        /// <summary>
        /// 农户手机号
        /// </summary>
        public string FarmerPhone { get; set; }

        /// <summary>
        /// 产品编号
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 产品规格编号
        /// </summary>
        public string FeatureId { get; set; }

        /// <summary>
        /// 产品规格名称
        /// </summary>
        public string FeatureName { get; set; }

        /// <summary>
        /// 价格(元)
        /// </summary>
        public decimal? UnitPrice { get; set; }

        /// <summary>
        /// 箱数
        /// </summary>
        public Int64? Amount { get; set; }

        /// <summary>
        /// 每箱重量
        /// </summary>
        public Double? SingleVolume { get; set; }

        /// <summary>
        /// 剩余重量
        /// </summary>
        public Double? RemnantVolume { get; set; }

        /// <summary>
        /// 重量
        /// </summary>
        public Double? Volume { get; set; }

        /// <summary>
        /// 金额(元)
        /// </summary>
        public decimal? Price { get; set; }

        /// <summary>
        /// 运送人编号
        /// </summary>
        public string ShipperId { get; set; }

        /// <summary>
        /// 运输人名称
        /// </summary>
        public string ShipperName { get; set; }

        /// <summary>
        /// 账目编号
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// 账目名称
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// 操作员编号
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
        /// 采收时间
        /// </summary>
        public string OrderTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }
    }
}
