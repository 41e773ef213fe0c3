using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// SettingAboutUsPage.xaml 的交互逻辑：关于我们（软件名称与当前版本）
    /// </summary>
    public partial class SettingAboutUsPage : Border
    {
        public SettingAboutUsPage()
        {
            InitializeComponent();
        }

        private void SettingAboutUsPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            TxtBlkVersion.Text = "当前版本：" + Assembly.GetExecutingAssembly().GetName().Version;
        }
    }
}
