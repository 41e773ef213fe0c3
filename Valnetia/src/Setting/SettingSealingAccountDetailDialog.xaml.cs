/*
 * Adds a sealing account entry. On load it clears the description and fills in the worker from the
 * current session. On save it formats the cut-off date, rejects a blank one, and sends a
 * SealingAccountVo from a background work item. After a successful add it closes the main dialog
 * host and asks the page passed to the constructor to reload.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Setting;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// 新增封账对话框
    /// </summary>
    public partial class SettingSealingAccountDetailDialog
    {
        private readonly SettingSealingAccountPage settingSealingAccountPage;

        public SettingSealingAccountDetailDialog(SettingSealingAccountPage settingSealingAccountPage)
        {
            InitializeComponent();

            this.settingSealingAccountPage = settingSealingAccountPage;
        }

        //提交
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            SettingSealingAccountDetailViewModel settingSealingAccountDetailViewModel =
                this.DataContext as SettingSealingAccountDetailViewModel;

            // FormatYmh turns the chosen date into text, and the blank check below runs on that
            // text, so a date that formats to empty or whitespace is rejected.
            String sealingTime = settingSealingAccountDetailViewModel.SealingTime.FormatYmh();
            String description = settingSealingAccountDetailViewModel.Description;
            String workerId = settingSealingAccountDetailViewModel.WorkerId;
            String workerName = settingSealingAccountDetailViewModel.WorkerName;
            

            // This check runs before BusyIndicator is shown, so a rejected entry starts no
            // request.
            if (string.IsNullOrWhiteSpace(sealingTime))
            {
                Growl.Error("截止日期不能为空");
                return;
            }

            SealingAccountVo sealingAccountVo = new SealingAccountVo();
            sealingAccountVo.SealingTime = sealingTime;
            sealingAccountVo.Description = description;
            sealingAccountVo.WorkerId = workerId;
            sealingAccountVo.WorkerName = workerName;

            //开始请求
            BusyIndicator.Show();

            FutureUtils.QueueWorkItem(() =>
            {
                var tempResult = GBiz.SealingAccountService.AddSealingAccount(
                    sealingAccountVo
                );


                //取消请求状态
                this.Dispatcher.Invoke(() => BusyIndicator.Hide());
                //加载远程数据失败
                if (tempResult.Flag == false)
                {
                    // On failure the dialog stays open with the entered values, so the save can be
                    // tried again.
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(tempResult);
                    });
                    return;
                }
                // 加载远程数据成功
                this.Dispatcher.Invoke(() =>
                {
                    DialogHost.Hide("MainDialogHost");
                    settingSealingAccountPage.RefreshData();
                });
            }, WorkItemPriority.High);
        }


        private void SettingSealingAccountDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            SettingSealingAccountDetailViewModel settingSealingAccountDetailViewModel =
                this.DataContext as SettingSealingAccountDetailViewModel;

            // Runs on every load. The description is cleared, while the sealing time keeps its
            // previous value.
            settingSealingAccountDetailViewModel.Description = null;
            // The worker is always the logged-in user, with PurchaserId turned into text by
            // Convert.ToString.
            settingSealingAccountDetailViewModel.WorkerId = Convert.ToString(LocalSession.PurchaserId);
            settingSealingAccountDetailViewModel.WorkerName = LocalSession.Username;
        }

        //点击关闭按钮
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
