/*
 * Yearly totals that keep volume and tonnage as double rather than the decimal used in the daily
 * classes. They also carry last year's volume and a proportion for comparing the two.
 */
using System;

namespace SeldaTro.Model.Vo
{
	public class HomeYearCollectVo
	{
        public double TotalCollectVolume { get; set; }
        public double TotalCollectTonnage { get; set; }
        public decimal TotalCollectPrice { get; set; }
        public decimal TotalCollectAvgPrice { get; set; }
        public long TotalCollectAmount { get; set; }
        public long TotalOrderNumber { get; set; }

        public double TotalLastYearCollectVolume { get; set; }
        public double Proportion { get; set; }
        /// <summary>
        /// Nullable DateTime, so it stays null unless a caller sets it.
        /// </summary>
        public DateTime? LastUpdateTime { get; set; }
	}
}
