/*
 * Holds the figures of the profit statistics report as one flat set of values: company name, date
 * range and build time as text, the purchase and sale amounts, costs, wages, income and expense
 * totals from two sources each, the profit levels and two rates. Nothing here computes one value
 * from another, so the code that fills it must keep gross, business and net profit consistent with
 * the amounts. ProfitStatisticsFlowViewModel derives from this class without adding members, so
 * the A4 document binds to the same properties as the report page. Each setter stores its value
 * and then notifies with the property name.
 */
namespace Valnetia.ViewModels.PurchaseSale.Profit
{
    /// <summary>
    /// 利润统计报表视图模型
    /// </summary>
    public class ProfitStatisticsViewModel : PropertyChangedBase
    {
        private string companyName;
        /// <summary>
        /// 企业名称
        /// </summary>
        public string CompanyName
        {
            get { return companyName; }
            set { companyName = value; NotifyPropertyChanged("CompanyName"); }
        }

        /// <summary>
        /// Kept as text rather than DateTime, so whoever sets it fixes the format, and no date
        /// checks happen here; EndTime and BuildTime work the same way.
        /// </summary>
        private string startTime;
        /// <summary>
        /// 开始日期
        /// </summary>
        public string StartTime
        {
            get { return startTime; }
            set { startTime = value; NotifyPropertyChanged("StartTime"); }
        }

        private string endTime;
        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndTime
        {
            get { return endTime; }
            set { endTime = value; NotifyPropertyChanged("EndTime"); }
        }

        private string buildTime;
        /// <summary>
        /// 生成时间
        /// </summary>
        public string BuildTime
        {
            get { return buildTime; }
            set { buildTime = value; NotifyPropertyChanged("BuildTime"); }
        }

        /// <summary>
        /// Amounts in this class are decimal, while the two rates at the end are double.
        /// </summary>
        private decimal exchangeCollectPrice;
        /// <summary>
        /// 收购金额
        /// </summary>
        public decimal ExchangeCollectPrice
        {
            get { return exchangeCollectPrice; }
            set { exchangeCollectPrice = value; NotifyPropertyChanged("ExchangeCollectPrice"); }
        }

        private decimal exchangeSalePrice;
        /// <summary>
        /// 出售金额
        /// </summary>
        public decimal ExchangeSalePrice
        {
            get { return exchangeSalePrice; }
            set { exchangeSalePrice = value; NotifyPropertyChanged("ExchangeSalePrice"); }
        }

        /// <summary>
        /// Both remaining-cost figures sit side by side here, as they do in ProfitInfoViewModel,
        /// where the table's total row sums each of them across features.
        /// </summary>
        private decimal remainProfitLossCost;
        /// <summary>
        /// 剩余盈亏成本
        /// </summary>
        public decimal RemainProfitLossCost
        {
            get { return remainProfitLossCost; }
            set { remainProfitLossCost = value; NotifyPropertyChanged("RemainProfitLossCost"); }
        }

        private decimal remainActualCost;
        /// <summary>
        /// 剩余实际成本
        /// </summary>
        public decimal RemainActualCost
        {
            get { return remainActualCost; }
            set { remainActualCost = value; NotifyPropertyChanged("RemainActualCost"); }
        }

        /// <summary>
        /// Set independently of the profit figures; changing it does not update GrossProfitPrice or
        /// any other total.
        /// </summary>
        private decimal attendanceSalaryPrice;
        /// <summary>
        /// 工资
        /// </summary>
        public decimal AttendanceSalaryPrice
        {
            get { return attendanceSalaryPrice; }
            set { attendanceSalaryPrice = value; NotifyPropertyChanged("AttendanceSalaryPrice"); }
        }

        /// <summary>
        /// Stored only; no subtraction of costs happens in this class, so the caller must set it
        /// from the amounts it is based on.
        /// </summary>
        private decimal grossProfitPrice;
        /// <summary>
        /// 毛利润
        /// </summary>
        public decimal GrossProfitPrice
        {
            get { return grossProfitPrice; }
            set { grossProfitPrice = value; NotifyPropertyChanged("GrossProfitPrice"); }
        }

        private decimal stockOtherPrice;
        /// <summary>
        /// 库存其它费用
        /// </summary>
        public decimal StockOtherPrice
        {
            get { return stockOtherPrice; }
            set { stockOtherPrice = value; NotifyPropertyChanged("StockOtherPrice"); }
        }

        private decimal businessProfitPrice;
        /// <summary>
        /// 营业利润
        /// </summary>
        public decimal BusinessProfitPrice
        {
            get { return businessProfitPrice; }
            set { businessProfitPrice = value; NotifyPropertyChanged("BusinessProfitPrice"); }
        }

        /// <summary>
        /// One of two separate income properties, alongside TallyBookIncomePrice; nothing in this
        /// class adds them together.
        /// </summary>
        private decimal expenseIncomePrice;
        /// <summary>
        /// 记账本收入
        /// </summary>
        public decimal ExpenseIncomePrice
        {
            get { return expenseIncomePrice; }
            set { expenseIncomePrice = value; NotifyPropertyChanged("ExpenseIncomePrice"); }
        }

        private decimal tallyBookIncomePrice;
        /// <summary>
        /// 收款记录收入
        /// </summary>
        public decimal TallyBookIncomePrice
        {
            get { return tallyBookIncomePrice; }
            set { tallyBookIncomePrice = value; NotifyPropertyChanged("TallyBookIncomePrice"); }
        }

        /// <summary>
        /// Expense is split the same way, into this and TallyBookOutcomePrice, and neither is
        /// summed here.
        /// </summary>
        private decimal expenseOutcomePrice;
        /// <summary>
        /// 记账本支出
        /// </summary>
        public decimal ExpenseOutcomePrice
        {
            get { return expenseOutcomePrice; }
            set { expenseOutcomePrice = value; NotifyPropertyChanged("ExpenseOutcomePrice"); }
        }

        private decimal tallyBookOutcomePrice;
        /// <summary>
        /// 付款记录支出
        /// </summary>
        public decimal TallyBookOutcomePrice
        {
            get { return tallyBookOutcomePrice; }
            set { tallyBookOutcomePrice = value; NotifyPropertyChanged("TallyBookOutcomePrice"); }
        }

        /// <summary>
        /// Like the other profit levels, it is set by the caller; changing an income or expense
        /// property does not update it.
        /// </summary>
        private decimal retainedProfitPrice;
        /// <summary>
        /// 净利润
        /// </summary>
        public decimal RetainedProfitPrice
        {
            get { return retainedProfitPrice; }
            set { retainedProfitPrice = value; NotifyPropertyChanged("RetainedProfitPrice"); }
        }

        /// <summary>
        /// A double rather than a decimal, unlike the amounts, so it is a binary floating-point
        /// value.
        /// </summary>
        private double productProfitRate;
        /// <summary>
        /// 商品利润率
        /// </summary>
        public double ProductProfitRate
        {
            get { return productProfitRate; }
            set { productProfitRate = value; NotifyPropertyChanged("ProductProfitRate"); }
        }

        private double investmentRate;
        /// <summary>
        /// 投资回报率
        /// </summary>
        public double InvestmentRate
        {
            get { return investmentRate; }
            set { investmentRate = value; NotifyPropertyChanged("InvestmentRate"); }
        }
    }
}
