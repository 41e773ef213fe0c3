/*
 * Confirms deletion of the expense config item bound as DataContext. The removal call runs on a
 * background task, and its continuation runs back on the UI thread. There it either passes a
 * failed result to UIHelper or hides the shared "MainDialogHost" dialog, shows a success toast and
 * tells the owning page to reload.
 */
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.ViewModels.Setting;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// 费用配置删除对话框
    /// </summary>
    public partial class SettingExpenseConfigDeleteDialog : Border
    {
        /// <summary>
        /// Owning page, kept so a successful delete can make it reload its data.
        /// </summary>
        private readonly SettingExpenseConfigPage settingExpenseConfigPage;

        /// <summary>
        /// 初始化
        /// </summary>
        public SettingExpenseConfigDeleteDialog(SettingExpenseConfigPage settingExpenseConfigPage)
        {
            InitializeComponent();

            this.settingExpenseConfigPage = settingExpenseConfigPage;
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as SettingExpenseConfigItemViewModel;

            Task.Run<BizVo>(() =>
            {
                return GBiz.ExpenseConfigService.RemoveExpenseConfig(vm.Id);

            }).ContinueWith((task) =>
            {
                if (task.IsCompleted)
                {
                    var bizVo = task.Result;
                    // A false Flag leaves the dialog open so the user can retry or close.
                    if (!bizVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(bizVo);
                        return;
                    }

                    DialogHost.Hide("MainDialogHost");

                    Growl.Success("删除成功");

                    settingExpenseConfigPage.RefreshData();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
