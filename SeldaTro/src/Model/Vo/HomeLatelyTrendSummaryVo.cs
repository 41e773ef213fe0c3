/*
 * One trend point: a DateTime key with a double volume, a decimal price and an average price.
 */
using System;

namespace SeldaTro.Model.Vo
{
	public class HomeLatelyTrendSummaryVo
	{
		public DateTime MonthDay { get; set; }
		public double Volume { get; set; }
		public decimal Price { get; set; }
		public decimal AvgPrice { get; set; }

	}
}
