/*
 * Confirms leaving a stock page that has input, inside the "MainDialogHost" dialog host. On OK it
 * closes the host and clears the target stock-in or stock-out page. It then hands navigation to
 * the owner: a master page redirects to CheckPageName with Parameters, and a left menu calls
 * ReRedirect. Callers fill CheckPageName and Parameters before a button is clicked.
 */
using Valnetia.Pages.Main;
using Valnetia.Skin.Windows.Controls;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.Stock
{
    /// <summary>
    /// StockLeaveConfirmDialog.xaml 的交互逻辑
    /// </summary>
    public partial class StockLeaveConfirmDialog : Border
    {
        /// <summary>
        /// Exposes the same dictionary instance, so callers add entries directly rather than
        /// replacing it.
        /// </summary>
        public Dictionary<string, object> Parameters { get { return parameters; } }

        private object own;

        public object Tatget { get; set; }

        public string CheckPageName { get; set; }
        private Dictionary<string, object> parameters = new Dictionary<string, object>();

        public StockLeaveConfirmDialog(object own, object target)
        {
            this.own = own;
            this.Tatget = target;

            InitializeComponent();
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
            if (Tatget != null)
            {
                if (Tatget is StockInPage)
                {
                    StockInPage stockInPage = Tatget as StockInPage;
                    stockInPage.HaveInput = false;
                    stockInPage.ClearData();
                }
                else if (Tatget is StockOutPage)
                {
                    StockOutPage stockOutPage = Tatget as StockOutPage;
                    stockOutPage.HaveInput = false;
                    stockOutPage.ClearData();
                }
            }

            // Each owner type runs only after the dialog has already been hidden.
            if (own is StockMasterPage)
            {
                StockMasterPage stockMasterPage = own as StockMasterPage;
                stockMasterPage.Redirect(CheckPageName, Parameters);
            }
            else if (own is LeftMenuContent)
            {
                // For a left-menu owner both "menuId" and "finalMenuId" must be present, or the
                // indexer throws KeyNotFoundException. Convert.ToInt32 turns a null value into 0.
                int menuId = System.Convert.ToInt32(Parameters["menuId"]);
                int finalMenuId = System.Convert.ToInt32(Parameters["finalMenuId"]);

                LeftMenuContent leftMenuContent = own as LeftMenuContent;
                leftMenuContent.ReRedirect();
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");

            // Only a left-menu owner navigates on cancel, with the fixed arguments 8 and -1. Other
            // owners just close the dialog.
            if (own is LeftMenuContent)
            {
                LeftMenuContent leftMenuContent = own as LeftMenuContent;
                leftMenuContent.Redirect(8, -1);
            }
        }
    }
}
