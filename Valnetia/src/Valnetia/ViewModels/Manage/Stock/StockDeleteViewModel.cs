namespace Valnetia.ViewModels.Manage.Stock
{
    /// <summary>
    /// 删除仓库（验证码、倒计时）视图模型
    /// </summary>
    public class StockDeleteViewModel : Product.ProductDeleteViewModel
    {
    }
}
