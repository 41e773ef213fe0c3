using NLog;
using System.Collections.Generic;


namespace SeldaTro.Model.Remote.RDTO
{
    public class ExchangeSaleOrderScanReqRO
    {

       
        /// <summary>
        /// 开始时间
        /// </summary>
        public virtual string StartTime { get; set; }


        /// <summary>
        /// 结束时间
        /// </summary>
        public virtual string EndTime { get; set; }


        /// <summary>
        /// 搜索关键词（中间商名称 产品名称 交易人姓名 备注）
        /// </summary>
        public virtual string Keyword { get; set; }


        /// <summary>
        /// 列表标识
        /// </summary>
        public int DisplayAll { get; set; }


        /// <summary>
        /// 中间商ID集合
        /// </summary>
        public virtual List<string> ShipperIdList { get; set; }


        /// <summary>
        /// 产品品种ID集合
        /// </summary>
        public virtual List<string> ProductIdList { get; set; }


        /// <summary>
        /// 货物ID 集合
        /// </summary>
        public virtual List<string> FeatureIdList { get; set; }


        /// <summary>
        /// 每袋单体体积本（吨）
        /// </summary>
        public virtual List<double> SingleVolumeList { get; set; }


        /// <summary>
        /// 账户ID
        /// </summary>
        public virtual List<string> AccountIdList { get; set; }

        /// <summary>
        /// 第几页
        /// </summary>
        public virtual int PageIndex { get; set; } = 1;


        /// <summary>
        /// 每页显示条数
        /// </summary>
        public virtual int PageSize { get; set; } = 30;

    }
}
