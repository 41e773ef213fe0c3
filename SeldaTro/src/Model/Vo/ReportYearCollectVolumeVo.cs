using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 收购月份汇总视图实体
    /// </summary>
    public class ReportYearCollectVolumeVo
    {
        /// <summary>
        /// 年月
        /// </summary>
        public string Year { get; set; }
        /// <summary>
        /// 收购体积趋势日列表
        /// </summary>
        public List<ReportDayOfMonthCollectVolumeVo> DayOfMonthCollectVolumes { get; set; }
    }
}
