/*
 * Groups per-day sub-product volume rows under a year, which is held as an int rather than a
 * string.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    public class ReportYearFeatureVolumeVo
    {
        /// <summary>
        /// 年份
        /// </summary>
        public int Year { get; set; }

        /// <summary>
        /// 品类收购视图列表
        /// </summary>
        public List<ReportDayOfMonthFeatureVolumeVo> ReportFeatureVolumes { get; set; }


    }
}
