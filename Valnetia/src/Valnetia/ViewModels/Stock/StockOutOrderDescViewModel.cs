namespace Valnetia.ViewModels.Stock
{
    /// <summary>
    /// 出库明细行
    /// </summary>
    public class StockOutOrderDescViewModel : StockInOrderDescViewModel
    {
    }
}
