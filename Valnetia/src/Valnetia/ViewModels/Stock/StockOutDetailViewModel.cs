namespace Valnetia.ViewModels.Stock
{
    /// <summary>
    /// 出库明细视图模型
    /// </summary>
    public class StockOutDetailViewModel : StockInDetailViewModel
    {
    }
}
