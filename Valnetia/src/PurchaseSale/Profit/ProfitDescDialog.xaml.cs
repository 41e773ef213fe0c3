/*
 * Shows profit help text and can open further documentation. The "more" button asks the common
 * service for the "help" document URLs on a worker thread. It clears the busy indicator on the UI
 * thread, reports a failed call through UIHelper, and opens the first URL returned with the system
 * shell.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using SeldaTro.Model.Vo;
using Valnetia.Support;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;

namespace Valnetia.Pages.PurchaseSale.Profit
{
    /// <summary>
    /// ProfitDescDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ProfitDescDialog
    {
        #region 构造方法

        public ProfitDescDialog()
        {
            InitializeComponent();
        }

        #endregion

        #region 事件

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide(ZoneDefine.MainDialogHost);
        }

        private void BtnMore_OnClick(object sender, RoutedEventArgs e)
        {
            BusyIndicator.Show();
            // The remote call runs on a worker queued at immediate priority so the UI thread stays
            // free while the busy indicator shows.
            FutureUtils.QueueWorkItem(new SDK.Future.Action( () =>
            {
                BizVo<List<DocUrlVO>> result = GBiz.CommonService.GetDocUrlList("help");
                // The indicator is hidden before the result is checked, so it disappears on
                // success, on failure and on an empty list alike.
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });
                if (!result.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        UIHelper.HandleRemoteResult(result);
                    });
                    return;
                }

                List<DocUrlVO> list = result.Data;

                // A null or empty list ends here silently: nothing opens and no message is shown.
                if (list == null || list.Count <= 0)
                    return;

                // Only the first entry is used; for a list of three URLs, the other two are
                // ignored.
                string goUrl = list[0].DocUrl;
                this.Dispatcher.Invoke(() =>
                    {
                        try
                        {
                            // Any exception from launching the URL is swallowed, so a launch
                            // failure leaves no message.
                            Process.Start(goUrl);
                        }
                        catch (Exception)
                        {
                        }
                    });

            }),WorkItemPriority.Immediate);
            
        }

        #endregion
    }
}
