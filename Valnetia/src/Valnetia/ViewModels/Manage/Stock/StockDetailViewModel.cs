namespace Valnetia.ViewModels.Manage.Stock
{
    /// <summary>
    /// 仓库新增、编辑视图模型
    /// </summary>
    public class StockDetailViewModel : Account.AccountDetailViewModel
    {
    }
}
