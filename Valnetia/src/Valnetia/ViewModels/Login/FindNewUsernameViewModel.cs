namespace Valnetia.ViewModels.Login
{
    /// <summary>
    /// 填写新账号视图模型
    /// </summary>
    public class FindNewUsernameViewModel : NewDeviceVerifyViewModel
    {
    }
}
