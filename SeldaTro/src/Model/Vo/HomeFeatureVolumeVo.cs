/*
 * One feature's row in a per-product breakdown: id, name, sort sequence, and decimal volume and
 * price.
 */
namespace SeldaTro.Model.Vo
{
	public class HomeFeatureVolumeVo
	{
        public string FeatureId { get; set; }
        public string FeatureName { get; set; }
        public int FeatureSequence { get; set; }
        public decimal Volume { get; set; }
        public decimal Price { get; set; }
	}
}
