namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 结存详情行实体视图
    /// </summary>
    public class RemainInfoItemPrintVo
    {
        /// <summary>
        /// 货主ID
        /// </summary>
        public string ShipperId { get; set; }

        /// <summary>
        /// 货主姓名
        /// </summary>
        public string ShipperName { get; set; }

        /// <summary>
        /// 货主联系方式
        /// </summary>
        public string ShipperPhone { get; set; }  

        /// <summary>
        /// 产品ID
        /// </summary>
        public string ProductId { get; set; }         

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }    

        /// <summary>
        /// 名称
        /// </summary>
        public string FeatureName { get; set; }  

        /// <summary>
        /// ID
        /// </summary>
        public string FeatureId { get; set; }    

        /// <summary>
        /// 收购件数
        /// </summary>
        public long? CollectAmount { get; set; }

        /// <summary>
        /// 收购方数
        /// </summary>
        public double? CollectVolume { get; set; }

        /// <summary>
        /// 收购价格
        /// </summary>
        public decimal? CollectPrice { get; set; }

        /// <summary>
        /// 收购均价
        /// </summary>
        public decimal? CollectAvgPrice { get; set; }

        /// <summary>
        /// 收购公斤
        /// </summary>
        public double? CollectTunnage { get; set; }

        /// <summary>
        /// 销售件数
        /// </summary>
        public long? SaleAmount { get; set; }

        /// <summary>
        /// 销售方数
        /// </summary>
        public double? SaleVolume { get; set; }

        /// <summary>
        /// 销售均价
        /// </summary>
        public decimal? SaleAvgPrice { get; set; }

        /// <summary>
        /// 销售换算价格
        /// </summary>
        public decimal? SalePrice { get; set; }

        /// <summary>
        /// 销售公斤
        /// </summary>
        public double? SaleTunnage { get; set; }

        /// <summary>
        /// 结存件数
        /// </summary>
        public long? RemainAmount { get; set; }

        /// <summary>
        /// 结存方数
        /// </summary>
        public double? RemainVolume { get; set; }

        /// <summary>
        /// 结存价格
        /// </summary>
        public decimal? RemainPrice { get; set; }

        /// <summary>
        /// 结存均价
        /// </summary>
        public decimal? RemainAvgPrice { get; set; }

        /// <summary>
        /// 结存公斤
        /// </summary>
        public double? RemainTonnage { get; set; }
    }
}
