namespace Valnetia.ViewModels.Manage.Farmer
{
    /// <summary>
    /// 农户新增、编辑视图模型
    /// </summary>
    public class FarmerDetailViewModel : Buyer.BuyerDetailViewModel
    {
    }
}
