/*
 * Hosts the stock module: radio-button menu entries that, after a permission check, load the
 * stock-in, stock-out, detail and remaining-stock pages into RemainPageFrame. For the in and out
 * pages, an order object is turned into JSON, then Base64, and passed to the target page as a
 * string parameter along with a mode value. Frame navigation events keep the checked menu button
 * in step with the page actually shown. Leaving a stock-in or stock-out page that has unsaved
 * input first asks the user to confirm discarding it, and the navigation is cancelled if they
 * decline.
 */
using SeldaTro.Model.Vo;
using Valnetia.Pages.Common;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.Stock
{
    /// <summary>
    /// StockMasterPage.xaml 的交互逻辑
    /// </summary>
    public partial class StockMasterPage : Border, IPage
    {
        private StockLeaveConfirmDialog stockLeaveConfirmDialog;

        public StockMasterPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each menu click handler checks the permission for its target and returns without loading
        /// anything if the check fails.
        /// </summary>
        private void RioBtnStockInOrder_Click(object sender, RoutedEventArgs e)
        {
            if (!UI.CheckPerms("stock:in:add"))
            {
                return;
            }

            // Passing null opens an empty stock-in order with the default mode of -1.
            RedirectStockIn(null);
        }

        private void RioBtnStockInDetail_Click(object sender, RoutedEventArgs e)
        {
            if (!UI.CheckPerms("stock:in:select"))
            {
                return;
            }

            RedirectStockInDetail();
        }

        private void RioBtnStockOutOrder_Click(object sender, RoutedEventArgs e)
        {
            if (!UI.CheckPerms("stock:out:add"))
            {
                return;
            }

            RedirectStockOut(null);
        }

        private void RioBtnStockOutDetail_Click(object sender, RoutedEventArgs e)
        {
            if (!UI.CheckPerms("stock:out:select"))
            {
                return;
            }

            RedirectStockOutDetail();
        }

        private void RioBtnStockRemain_Click(object sender, RoutedEventArgs e)
        {
            if (!UI.CheckPerms("stock:remain"))
            {
                return;
            }

            RedirectStockRemain();
        }

        /// <summary>
        /// The permission is checked again here because this public method is also reached from
        /// Redirect and OnNavigatedTo, not only from the click handler. For example, with no order
        /// the parameters are just "mode"="-1"; with an order there is also a "stockOrder" entry
        /// holding the order.
        /// </summary>
        public void RedirectStockIn(StockInOrderVo stockInOrderVo, int mode = -1)
        {
            if (!UI.CheckPerms("stock:in:add"))
            {
                return;
            }

            var dic = new Dictionary<string, string>();

            if (stockInOrderVo != null)
            {
                var stockInOrderJson = JsonConvert.SerializeObject(stockInOrderVo);
                // The order is serialized to JSON, encoded as UTF-8 bytes and then as Base64, so
                // the receiving page must reverse all three steps to rebuild it.
                var stockInOrderBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(stockInOrderJson));
                dic.Add("stockOrder", stockInOrderBase64);
            }

            dic.Add("mode", Convert.ToString(mode));

            // The menu button is checked before navigating, so the menu shows the target page even
            // when navigation is started from code.
            RioBtnStockInOrder.IsChecked = true;
            RemainPageFrame.GoToPage("/Pages/Stock/StockInPage.xaml", dic);
        }

        /// <summary>
        /// Unlike the order methods, the detail and remain redirects do no permission check of
        /// their own; only the click handlers guard them.
        /// </summary>
        public void RedirectStockInDetail()
        {
            RioBtnStockInDetail.IsChecked = true;
            RemainPageFrame.GoToPage("/Pages/Stock/StockInDetailPage.xaml");
        }

        /// <summary>
        /// Works the same way as RedirectStockIn for stock-out orders and uses the same
        /// "stockOrder" and "mode" keys.
        /// </summary>
        public void RedirectStockOut(StockOutOrderVo stockOutOrderVo, int mode = -1)
        {
            if (!UI.CheckPerms("stock:out:add"))
            {
                return;
            }

            var dic = new Dictionary<string, string>();

            if (stockOutOrderVo != null)
            {
                var stockOutOrderJson = JsonConvert.SerializeObject(stockOutOrderVo);
                var stockOutOrderBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(stockOutOrderJson));
                dic.Add("stockOrder", stockOutOrderBase64);
            }

            dic.Add("mode", Convert.ToString(mode));

            RioBtnStockOutOrder.IsChecked = true;
            RemainPageFrame.GoToPage("/Pages/Stock/StockOutPage.xaml", dic);
        }

        public void RedirectStockOutDetail()
        {
            RioBtnStockOutDetail.IsChecked = true;
            RemainPageFrame.GoToPage("/Pages/Stock/StockOutDetailPage.xaml");
        }

        public void RedirectStockRemain()
        {
            RioBtnStockRemain.IsChecked = true;
            RemainPageFrame.GoToPage("/Pages/Stock/StockRemainPage.xaml");
        }

        private void StockMasterPage_OnLoaded(object sender, RoutedEventArgs e)
        {

        }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        public void OnSelfNavigated(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Every time this page is navigated to, it resets to an empty stock-in order. If the user
        /// lacks "stock:in:add", the frame keeps whatever it showed before.
        /// </summary>
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            RedirectStockIn(null);
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        /// <summary>
        /// Maps a view name to its redirect, and unknown names do nothing. For the in and out
        /// views, parameters must not be null, because ContainsKey is called on it. The
        /// "stockOrder" value must be the order object itself, since any other type becomes null
        /// through the as cast. The "mode" value goes through Convert.ToInt32, so the string "2"
        /// and a boxed 2 both give 2.
        /// </summary>
        public void Redirect(string viewName, Dictionary<string, object> parameters)
        {
            if (viewName == "StockInPage")
            {
                StockInOrderVo stockInOrderVo = null;
                int mode = -1;

                if (parameters.ContainsKey("stockOrder"))
                {
                    stockInOrderVo = parameters["stockOrder"] as StockInOrderVo;
                }

                if (parameters.ContainsKey("mode"))
                {
                    mode = Convert.ToInt32(parameters["mode"]);
                }

                this.RedirectStockIn(stockInOrderVo, mode);
            }
            else if (viewName == "StockOutPage")
            {
                StockOutOrderVo stockOutOrderVo = null;
                int mode = -1;

                if (parameters.ContainsKey("stockOrder"))
                {
                    stockOutOrderVo = parameters["stockOrder"] as StockOutOrderVo;
                }

                if (parameters.ContainsKey("mode"))
                {
                    mode = Convert.ToInt32(parameters["mode"]);
                }

                this.RedirectStockOut(stockOutOrderVo, mode);
            }
            else if (viewName == "StockInDetailPage")
            {
                this.RedirectStockInDetail();
            }
            else if (viewName == "StockOutDetailPage")
            {
                this.RedirectStockOutDetail();
            }
            else if (viewName == "StockRemainPage")
            {
                this.RedirectStockRemain();
            }
        }

        /// <summary>
        /// Always reports no pending input; unsaved input is instead checked by
        /// CheckHandleInputDialog during frame navigation.
        /// </summary>
        public bool CheckHaveInput(string checkPageName, Dictionary<string, object> parameters = null)
        {
            return false;
        }

        private void RemainPageFrame_OnNavigated(object sender, NavigationEventArgs e)
        {
            // Only the path part of the frame's source is used, so it must match the page URIs
            // exactly.
            var navPath = e.Source.AbsolutePath;
            RefreshSelectMenu(navPath);
        }

        /// <summary>
        /// IsChecked is only set when it is not already true. There is no branch for
        /// StockRemainPage, so its button is never re-selected here.
        /// </summary>
        private void RefreshSelectMenu(string navPath)
        {
            if ("/Pages/Stock/StockInPage.xaml" == navPath)
            {
                if (RioBtnStockInOrder.IsChecked != true)
                {
                    RioBtnStockInOrder.IsChecked = true;
                }
            }
            else if ("/Pages/Stock/StockInDetailPage.xaml" == navPath)
            {
                if (RioBtnStockInDetail.IsChecked != true)
                {
                    RioBtnStockInDetail.IsChecked = true;
                }
            }
            else if ("/Pages/Stock/StockOutPage.xaml" == navPath)
            {
                if (RioBtnStockOutOrder.IsChecked != true)
                {
                    RioBtnStockOutOrder.IsChecked = true;
                }
            }
            else if ("/Pages/Stock/StockOutDetailPage.xaml" == navPath)
            {
                if (RioBtnStockOutDetail.IsChecked != true)
                {
                    RioBtnStockOutDetail.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Runs before the frame leaves its current page. Only paths beginning with the stock-in or
        /// stock-out page are guarded against losing input.
        /// </summary>
        private void RemainPageFrame_OnNavigating(object sender, NavigatingCancelEventArgs e)
        {
            if (e.OldSource != null)
            {
                var navPath = e.OldSource.AbsolutePath;
                if (!string.IsNullOrWhiteSpace(navPath))
                {
                    if (navPath.StartsWith("/Pages/Stock/StockInPage.xaml")
                        || navPath.StartsWith("/Pages/Stock/StockOutPage.xaml"))
                    {
                        bool haveInput;
                        var result = CheckHandleInputDialog(out haveInput);

                        // 有输入值，但是提示窗口未选择OK，则取消跳转
                        e.Cancel = haveInput && !result;

                        if (e.Cancel)
                        {
                            // 本想跳转到其他地方，结果还是停留在这个页面上。
                            RefreshSelectMenu(navPath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 是否弹出输入值放弃确认窗
        /// </summary>
        public bool CheckHandleInputDialog(out bool haveInput)
        {
            // Returns true only when input existed and the user confirmed discarding it. It
            // returns false both when there was no input and when the user declined, so callers
            // need haveInput to tell these cases apart.
            haveInput = false;

            StockInPage stockInPage = null;
            StockOutPage stockOutPage = null;
            if (RemainPageFrame.Content is StockInPage)
            {
                stockInPage = RemainPageFrame.Content as StockInPage;
                if (stockInPage != null)
                {
                    haveInput = stockInPage.HaveInput;
                }
            }
            else if (RemainPageFrame.Content is StockOutPage)
            {
                stockOutPage = RemainPageFrame.Content as StockOutPage;
                if (stockOutPage != null)
                {
                    haveInput = stockOutPage.HaveInput;
                }
            }

            if (haveInput)
            {
                // The alert is owned by the window that contains this page, and ShowDialog blocks
                // until the user answers.
                var stockInputCancelAlertWin = new StockInputCancelAlertWin(this)
                {
                    Owner = Window.GetWindow(this)
                };
                var result = stockInputCancelAlertWin.ShowDialog();
                if (result == true)
                {
                    // On confirmation the page's input flag and data are cleared before the
                    // navigation goes ahead, so the page does not prompt again for the same input.
                    if (stockInPage != null)
                    {
                        stockInPage.HaveInput = false;
                        stockInPage.ClearData();
                    }

                    if (stockOutPage != null)
                    {
                        stockOutPage.HaveInput = false;
                        stockOutPage.ClearData();
                    }
                }

                return result == true;
            }

            return false;
        }
    }
}
