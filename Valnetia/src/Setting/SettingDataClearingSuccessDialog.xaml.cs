/*
 * Notice shown after account data is cleared; its only button closes the main dialog host and then
 * logs out through the main form.
 */
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// SettingDataClearingSuccessDialog.xaml 的交互逻辑：清除了账号资料后提示重新登录
    /// </summary>
    public partial class SettingDataClearingSuccessDialog : Border
    {
        public SettingDataClearingSuccessDialog()
        {
            InitializeComponent();
        }

        private void BtnReLogin_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
            UI.MainForm.Logout(0);
        }
    }
}
