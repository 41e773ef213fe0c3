/*
 * Dialog shown in the main dialog host: back hides it and asks the main window to show its member
 * view again, while close only hides it.
 */
using System.Windows;
using System.Windows.Controls;
using NLog;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Pages.Profile
{
    /// <summary>
    /// ProfilePrivilegeDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ProfilePrivilegeDialog : Border
    {
        private MainWindow mainWindow;

        public ProfilePrivilegeDialog(MainWindow mainWindow)
        {
            InitializeComponent();
            this.mainWindow = mainWindow;
        }

        #region UI 事件

        private void BtnBack_OnClick(object sender, RoutedEventArgs e)
        {
            // The dialog is hidden before ShowOpenMember is called on the window given to the
            // constructor.
            DialogHost.Hide("MainDialogHost");
            mainWindow.ShowOpenMember();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        #endregion
    }
}
