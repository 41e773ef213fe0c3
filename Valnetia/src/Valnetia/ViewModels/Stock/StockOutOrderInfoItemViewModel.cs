namespace Valnetia.ViewModels.Stock
{
    /// <summary>
    /// 出库单详情商品行
    /// </summary>
    public class StockOutOrderInfoItemViewModel : StockInOrderInfoItemViewModel
    {
    }
}
