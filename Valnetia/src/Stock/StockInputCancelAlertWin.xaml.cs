/*
 * A confirmation window: pressing OK sets DialogResult to true, which closes it and makes
 * ShowDialog return true; closing it any other way returns false.
 */
using System.Windows;

namespace Valnetia.Pages.Stock
{
    /// <summary>
    /// StockInputCancelAlertWin.xaml 的交互逻辑：出入库单有未保存的输入时，离开前确认
    /// </summary>
    public partial class StockInputCancelAlertWin : Window
    {
        public StockInputCancelAlertWin(StockMasterPage stockMasterPage)
        {
            InitializeComponent();
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
