/*
 * One line of a traced stock order. Product name, feature name, amount, single volume and volume
 * are each followed by a nullable int ...Changed marker.
 */
namespace SeldaTro.Model.Vo
{
    public class OrderTraceStockOrderItemRespVO
    {
       

        public string Id { get; set; }
        public int? Sequence { get; set; }
        public string ProductId { get; set; }
        public string ProductName { get; set; }
        public int? ProductNameChanged { get; set; }
        public string ProductFeatureId { get; set; }
        public string ProductFeatureName { get; set; }
        public int? ProductFeatureNameChanged { get; set; }
        /// <summary>
        /// Amount is a nullable long while both volumes are nullable doubles, so arithmetic across
        /// them mixes integer and floating types.
        /// </summary>
        public long? Amount { get; set; }
        public int? AmountChanged { get; set; }
        public double? SingleVolume { get; set; }
        public int? SingleVolumeChanged { get; set; }
        public double? Volume { get; set; }
        public int? VolumeChanged { get; set; }
        public string AddTime { get; set; }
    }
}
