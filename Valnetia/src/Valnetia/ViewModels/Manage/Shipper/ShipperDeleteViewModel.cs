namespace Valnetia.ViewModels.Manage.Shipper
{
    /// <summary>
    /// 删除货主（验证码、倒计时）视图模型
    /// </summary>
    public class ShipperDeleteViewModel : Product.ProductDeleteViewModel
    {
    }
}
