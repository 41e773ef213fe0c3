/*
 * Shown after a print job fails, and offers three choices. Close and confirm only hide the shared
 * TrackDialogHost. Re-print hides it and passes the printer name, template, print-id list and
 * count stored in the TrackPrinterFailureViewModel back to the owning TrackStartPrintRoutePage's
 * Print method.
 */
using System.Windows;
using System.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Track;

namespace Valnetia.Pages.MyApp.Track
{
    /// <summary>
    ///   TrackStartPrintFailure.xaml 的交互逻辑
    /// </summary>
    public partial class TrackPrinterFailureDialog : Border
    {
        /// <summary>
        ///   追溯单打印开始页
        /// </summary>
        private readonly TrackStartPrintRoutePage trackStartPrintRoutePage;

        public TrackPrinterFailureDialog(TrackStartPrintRoutePage trackStartPrintRoutePage)
        {
            InitializeComponent();
            // The page is kept so that the re-print button can call back into it.
            this.trackStartPrintRoutePage = trackStartPrintRoutePage;
        }

        /// <summary>
        ///   关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            TrackDialogHost.Hide();
        }

        /// <summary>
        ///   点击重新打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnRePrint_Click(object sender, RoutedEventArgs e)
        {
            TrackPrinterFailureViewModel printFailureViewModel = DataContext as TrackPrinterFailureViewModel;
            // The host is hidden before Print is called, and the stored id list is passed
            // unchanged, so the page receives the same arguments the failure was reported with.
            TrackDialogHost.Hide();
            trackStartPrintRoutePage.Print(printFailureViewModel.PrintName, printFailureViewModel.TrackTemplate,
                printFailureViewModel.TrackPrintIdList, printFailureViewModel.PrintCount);
        }

        /// <summary>
        ///   确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            TrackDialogHost.Hide();
        }
    }
}
