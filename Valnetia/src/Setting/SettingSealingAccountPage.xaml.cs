/*
 * Loads the first page of sealing-account records from the service on a worker thread and rebuilds
 * the view model's SealingAccounts collection from them on the UI thread. Adding and deleting
 * records goes through two dialogs that are created on first use, receive this page in their
 * constructor, and are reused on later clicks. RefreshData runs when the page loads and always
 * starts again at page 1 with the view model's current PageSize.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Setting;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// SettingSealingAccountPage.xaml 的交互逻辑
    /// </summary>
    public partial class SettingSealingAccountPage
    {
        /// <summary>
        /// Null until the first click, then kept for the life of the page, so every later click
        /// shows the same dialog instance.
        /// </summary>
        private SettingSealingAccountDetailDialog settingSealingAccountDetailDialog;
        private SettingSealingAccountDeleteDialog settingSealingAccountDeleteDialog;

        private bool canRefreshPage = true;

        public SettingSealingAccountPage()
        {
            InitializeComponent();
        }

        private void BtnItemDelete_OnClick(object sender, RoutedEventArgs e)
        {
            // The clicked button's DataContext is read as a SealingAccountViewModel. If it is some
            // other type, the `as` cast gives null and the dialog gets a null DataContext.
            SealingAccountViewModel sealingAccountViewModel = (sender as Button).DataContext as SealingAccountViewModel;
            if (this.settingSealingAccountDeleteDialog == null)
            {
                this.settingSealingAccountDeleteDialog = new SettingSealingAccountDeleteDialog(this);
            }

            // Reassigned on every click because the dialog instance is shared. Without this line,
            // the dialog would still show the row picked the previous time.
            this.settingSealingAccountDeleteDialog.DataContext = sealingAccountViewModel;
            DialogHost.Show(this.settingSealingAccountDeleteDialog);
        }

        private void BtnAddSealingAccount_OnClick(object sender, RoutedEventArgs e)
        {
            if (this.settingSealingAccountDetailDialog == null)
            {
                this.settingSealingAccountDetailDialog = new SettingSealingAccountDetailDialog(this);
            }

            DialogHost.Show(this.settingSealingAccountDetailDialog);
        }

        private void SettingSealingAccountPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            this.RefreshData();
        }

        /// <summary>
        /// Replaces the whole SealingAccounts list with page 1 from the service. On failure the old
        /// list stays and the error goes to UIHelper.HandleRemoteResult.
        /// </summary>
        public void RefreshData()
        {
            canRefreshPage = true;
            SettingSealingAccountViewModel dataContext = this.DataContext as SettingSealingAccountViewModel;
            // The chained assignment writes 1 into both the view model and the local. For example,
            // a user viewing page 3 with PageSize 20 gets page 1 with 20 rows after a refresh.
            int pageIndex = dataContext.PageIndex = 1;
            int pageSize = dataContext.PageSize;

            // Shown on the UI thread before queuing. The worker hides it through the Dispatcher
            // before checking Flag, so it is hidden on both success and failure.
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                // Runs on a pool thread and uses only the captured pageIndex and pageSize, so it
                // does not read the view model off the UI thread.
                BizVo<List<SealingAccountVo>> bizVo = GBiz.SealingAccountService.GetAllByPage(pageIndex, pageSize);
                this.Dispatcher.Invoke(() => BusyIndicator.Hide());
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }

                List<SealingAccountVo> sealingAccountVoList = bizVo.Data;

                this.Dispatcher.Invoke(() =>
                {
                    // Cleared inside the Dispatcher call because the collection is changed only on
                    // the UI thread. If Data is null, the list ends up empty.
                    dataContext.SealingAccounts.Clear();

                    if (sealingAccountVoList != null)
                    {
                        foreach (SealingAccountVo sealingAccountVo in sealingAccountVoList)
                        {
                            SealingAccountViewModel sealingAccountViewModel = new SealingAccountViewModel();

                            sealingAccountViewModel.Id = sealingAccountVo.Id;
                            sealingAccountViewModel.SealingTime = sealingAccountVo.SealingTime;
                            sealingAccountViewModel.Description = sealingAccountVo.Description;
                            sealingAccountViewModel.AddTime = sealingAccountVo.AddTime;
                            sealingAccountViewModel.WorkerId = sealingAccountVo.WorkerId;
                            sealingAccountViewModel.WorkerName = sealingAccountVo.WorkerName;

                            dataContext.SealingAccounts.Add(sealingAccountViewModel);
                        }
                    }
                });
            });
        }
    }
}
