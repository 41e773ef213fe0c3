using NLog;

namespace SeldaTro.Model.Remote.Applet
{
    public class OrderTraceStockOrderItemRespRo
    {

        public string Id { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int? Sequence { get; set; }

        /// <summary>
        /// 产品ID
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 产品名称是否发生变化（0 否 1 是）
        /// </summary>
        public int? ProductNameChanged { get; set; }

        /// <summary>
        /// 产品特征ID
        /// </summary>
        public string ProductFeatureId { get; set; }

        /// <summary>
        /// (粒径）特征名称
        /// </summary>
        public string ProductFeatureName { get; set; }

        /// <summary>
        /// (粒径）特征名称是否发生变化（0 否 1 是）
        /// </summary>
        public int? ProductFeatureNameChanged { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public long? Amount { get; set; }

        /// <summary>
        /// 数量是否发生变化（0 否 1 是）
        /// </summary>
        public int? AmountChanged { get; set; }

        /// <summary>
        /// 单体体积
        /// </summary>
        public double? SingleVolume { get; set; }

        /// <summary>
        /// 单体体积是否发生变化（0 否 1 是）
        /// </summary>
        public int? SingleVolumeChanged { get; set; }

        /// <summary>
        /// 体积
        /// </summary>
        public double? Volume { get; set; }

        /// <summary>
        /// 体积是否发生变化（0 否 1 是）
        /// </summary>
        public int? VolumeChanged { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public string AddTime { get; set; }

    }


}
