using System.Windows;
using SeldaTro.Support;

namespace Valnetia
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class ValnetiaApp : Application
    {
        /// <summary>
        /// 启动：初始化业务服务（注入容器、服务器地址），然后打开登录窗体（StartupUri）
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            GBiz.Init();
        }
    }
}
