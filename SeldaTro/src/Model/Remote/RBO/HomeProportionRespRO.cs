using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// Per-product volume split by feature; the list is null if unset.
    /// </summary>
    public class HomeProportionRespRO
    {
        /// <summary>
        /// 产品ID
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 不同规格的产品体积
        /// </summary>
        public List<HomeFeatureVolumeRespRO> HomeFeatureVolumeList { get; set; }
    }
}
