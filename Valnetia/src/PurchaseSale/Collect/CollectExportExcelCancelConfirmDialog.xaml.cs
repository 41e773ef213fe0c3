/*
 * Confirms cancelling an Excel export. The cancel button tells the owning collect-order page to
 * stop the download and then closes the main dialog host. The close button only closes the dialog
 * and leaves the download running.
 */
using System.Windows;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Pages.PurchaseSale.Collect
{
    /// <summary>
    /// CollectExportExcelCancelConfirmDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CollectExportExcelCancelConfirmDialog
    {
        #region 属性

        /// <summary>
        /// The page that started the export; BtnCancel_Click calls back into it.
        /// </summary>
        private readonly CollectOrderMainPage _collectOrderMainPage;

        #endregion

        #region 构造方法

        public CollectExportExcelCancelConfirmDialog(CollectOrderMainPage own)
        {
            _collectOrderMainPage = own;
            InitializeComponent();
        }

        #endregion

        #region 事件


        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The download is stopped before the dialog hides, so the page has already been told
            // to cancel by the time the user sees the dialog close.
            this._collectOrderMainPage.CancelExcelDownloading();
            DialogHost.Hide(ZoneDefine.MainDialogHost);
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide(ZoneDefine.MainDialogHost);
        }

        #endregion
    }
}
