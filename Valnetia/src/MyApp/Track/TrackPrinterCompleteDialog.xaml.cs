/*
 * A dialog shown when track printing is complete. It keeps the page that opened it, and both its
 * close and confirm buttons just hide it through TrackDialogHost.
 */
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;

namespace Valnetia.Pages.MyApp.Track
{
    /// <summary>
    /// TrackPrinterCompleteDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TrackPrinterCompleteDialog : Border
    {
        private TrackStartPrintRoutePage trackStartPrintRoutePage;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="trackStartPrintRoutePage">触发当前面板的页面</param>
        public TrackPrinterCompleteDialog(TrackStartPrintRoutePage trackStartPrintRoutePage)
        {
            InitializeComponent();
            this.trackStartPrintRoutePage = trackStartPrintRoutePage;
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            TrackDialogHost.Hide();
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Confirm behaves exactly like close and only hides the dialog host.
            TrackDialogHost.Hide();
        }
    }
}
