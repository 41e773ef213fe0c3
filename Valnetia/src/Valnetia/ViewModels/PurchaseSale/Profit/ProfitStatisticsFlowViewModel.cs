namespace Valnetia.ViewModels.PurchaseSale.Profit
{
    /// <summary>
    /// 利润统计报表A4打印文档视图模型（与报表页的内容相同）
    /// </summary>
    public class ProfitStatisticsFlowViewModel : ProfitStatisticsViewModel
    {
    }
}
