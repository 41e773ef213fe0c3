/*
 * Plain dialog content where both the button click and the public Close method hide the
 * "MainDialogHost" host, so code holding the instance can dismiss it the same way the button does.
 */
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Pages.Common
{
    /// <summary>
    /// EmptyDialog.xaml 的交互逻辑
    /// </summary>
    public partial class EmptyDialog : UserControl
    {
        public EmptyDialog()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        public void Close()
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
