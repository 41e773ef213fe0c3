/*
 * Print form of ProfitStatisticsReportVo. It holds the same decimal totals, from sale and collect
 * prices through gross, business and retained profit, and the same two double rates. It adds
 * string start, end and build times and a shipper name.
 */
namespace SeldaTro.Model.Vo
{
    public class ProfitStatisticsReportPrintVo
    {
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string ShipperName { get; set; }
        public string BuildTime { get; set; }
        public decimal ExchangeSalePrice { get; set; }
        public decimal ExchangeCollectPrice { get; set; }        
        public decimal RemainProfitLossCost { get; set; }       
        public decimal RemainActualCost { get; set; }       
        public decimal GrossProfitPrice { get; set; }        
        public decimal StockOtherPrice { get; set; }        
        public decimal AttendanceSalaryPrice { get; set; }
        public decimal BusinessProfitPrice { get; set; }
        public decimal ExpenseIncomePrice { get; set; }
        public decimal TallyBookIncomePrice { get; set; }
        public decimal ExpenseOutcomePrice { get; set; }
        public decimal TallyBookOutcomePrice { get; set; }
        public decimal RetainedProfitPrice { get; set; }
        /// <summary>
        /// Both rates are double, so formatting or comparing them against the decimal totals needs
        /// a conversion.
        /// </summary>
        public double ProductProfitRate { get; set; }
        public double InvestmentRate { get; set; }
    }
}
