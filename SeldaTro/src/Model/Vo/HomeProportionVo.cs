/*
 * Gathers one product's per-feature volume and price rows, as HomeFeatureVolumeVo entries, under
 * that product's id and name.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    public class HomeProportionVo
    {
        public string ProductId { get; set; }
        public string ProductName { get; set; }
        public List<HomeFeatureVolumeVo> HomeFeatureVolumes { get; set; }
    }
}
