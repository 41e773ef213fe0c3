using System.Collections.Generic;

namespace SeldaTro.Model.Entity
{
    /// <summary>
    /// Purchase order header with its item lines. TotalVolume and TotalPrice are summed from the
    /// items, so editing an item without recomputing them leaves the header out of step. status is
    /// 0 for restored and 1 for finished. ClearingMode uses the codes 0 to 5, where 5 means on
    /// credit. CollectOrderItemList has no initialiser, so it stays null until assigned and must be
    /// checked before iterating. The lowercase status and deleted names stay as they are, because
    /// any name-based mapping sees them.
    /// </summary>
    public class CollectOrderVo
    {
        /// <summary>
        /// 收购订单id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 订单编号
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// 货主id
        /// </summary>
        public string FarmerId { get; set; }

        /// <summary>
        /// 货主姓名
        /// </summary>
        public string FarmerName { get; set; }

        /// <summary>
        /// 货主联系电话
        /// </summary>
        public string FarmerPhone { get; set; }

        /// <summary>
        /// 运输公司ID
        /// </summary>
        public string ShipperId { get; set; }

        /// <summary>
        /// 运输公司名称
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
        /// 来源(0后台新增1手机端云"代收"按钮OCR上传的订单)
        /// </summary>
        public int Source { get; set; }

        /// <summary>
        /// 订单状态:0恢复,1完结
        /// </summary>
        public int status { get; set; }

        /// <summary>
        /// 业务员ID
        /// </summary>
        public string WorkerId { get; set; }

        /// <summary>
        /// 业务员姓名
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
        /// 结算方式(0.不设置,1.现金,2.银行卡,3.微信,4.支付宝,5.欠款)
        /// </summary>
        public int ClearingMode { get; set; }

        /// <summary>
        /// 总体积(统计收购订单明细表)
        /// </summary>
        public double TotalVolume { get; set; }

        /// <summary>
        /// 总价格(统计收购订单明细表)
        /// </summary>
        public decimal TotalPrice { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 是否删除
        /// </summary>
        public int deleted { get; set; }

        /// <summary>
        /// 收购订单明细组
        /// </summary>
        public List<CollectOrderItemVo> CollectOrderItemList { get; set; }
    }
}
