namespace Valnetia.ViewModels.Profile
{
    /// <summary>
    /// 手机号已修改提示视图模型
    /// </summary>
    public class ProfileChangePhoneAlertViewModel : ProfileChangePasswordAlertViewModel
    {
    }
}
