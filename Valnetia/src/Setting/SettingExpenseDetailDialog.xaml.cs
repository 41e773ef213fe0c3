/*
 * Drives a dialog that adds or edits one income or expense category through the
 * SettingExpenseDetailViewModel set as its DataContext. A caller fills the view model with
 * PrepareAddExpenseConfig or PrepareEditExpenseConfig, which also set the title. Loading the
 * dialog fetches the icon list for the current ExpenseType on a worker thread. On the UI thread it
 * then selects the icon whose file name matches the stored Icon path. Save validates name and
 * icon, calls the add or edit service off the UI thread, then closes "MainDialogHost" and asks the
 * owning page to refresh.
 */
using System.IO;
using System.Linq;
using System.Windows;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Setting;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// SettingExpenseDetailDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SettingExpenseDetailDialog
    {
        /// <summary>
        /// Owning list page, kept so a successful save can call RefreshData on it.
        /// </summary>
        private readonly SettingExpenseConfigPage settingExpenseConfigPage;
        public SettingExpenseDetailDialog(SettingExpenseConfigPage settingExpenseConfigPage)
        {
            this.InitializeComponent();
            this.settingExpenseConfigPage = settingExpenseConfigPage;
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // All values are read here on the UI thread, before any work is queued, so the worker
            // lambdas use this snapshot and not later changes to the view model.
            var settingExpenseDetailViewModel = this.DataContext as SettingExpenseDetailViewModel;

            var id = settingExpenseDetailViewModel.Id;
            var expenseName = settingExpenseDetailViewModel.ExpenseName;
            var iconId = settingExpenseDetailViewModel.IconId;
            var expenseType = settingExpenseDetailViewModel.ExpenseType;

            //数据验证
            if (string.IsNullOrWhiteSpace(expenseName))
            {
                Growl.Error("收支类型名称不能为空");
                return;
            }

            // In edit mode IconId starts null and is only filled when RefreshExpenseIcons finds a
            // matching icon, so an unmatched stored icon fails here until the user picks one.
            if (string.IsNullOrWhiteSpace(iconId))
            {
                Growl.Error("收支类型图标不能为空");
                return;
            }

            //新增
            if (settingExpenseDetailViewModel.ActionMode == (int) EditMode.Add)
            {
                // The service call runs on a worker thread; every UI touch afterwards goes back
                // through Dispatcher.Invoke because WPF elements may only be used on their owning
                // thread.
                FutureUtils.QueueWorkItem(() =>
                {
                    var bizVo = GBiz.ExpenseConfigService.AddExpenseConfig(expenseName, expenseType, iconId);

                   //如果不成功
                   if (!bizVo.Flag)
                   {
                       this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                       return;
                   }

                   //当前线程调用（依赖）
                   this.Dispatcher.Invoke(() =>
                   {
                       // The dialog is hidden before the page refresh, and both run in the same
                       // UI-thread callback.
                       DialogHost.Hide("MainDialogHost");
                       //刷新外部页面
                       this.settingExpenseConfigPage.RefreshData();
                   });

                });

                return;
                
            }

            //编辑
            if (settingExpenseDetailViewModel.ActionMode == (int)EditMode.Edit)
            {
                // If ActionMode is neither Add nor Edit, neither branch runs and Save does
                // nothing.
                FutureUtils.QueueWorkItem(() =>
                {
                    // Edit sends only id, name and icon; the category's ExpenseType is not passed.
                    var bizVo = GBiz.ExpenseConfigService.EditExpenseConfig(id, expenseName, iconId);

                    //如果不成功
                    if (!bizVo.Flag)
                    {
                        this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                        return;
                    }

                    //当前线程调用（依赖）
                    this.Dispatcher.Invoke(() =>
                    {
                        DialogHost.Hide("MainDialogHost");
                        //刷新外部页面
                        this.settingExpenseConfigPage.RefreshData();
                    });

                    
                });
            }


        }


        public void PrepareAddExpenseConfig(int expenseType)
        {
            var settingExpenseDetailViewModel = this.DataContext as SettingExpenseDetailViewModel;
            // Clearing Id, name, IconId and Icon removes values left over from an earlier use of
            // the same dialog and view model.
            settingExpenseDetailViewModel.ActionMode = (int)EditMode.Add;

            settingExpenseDetailViewModel.Id = null;
           settingExpenseDetailViewModel.ExpenseName = null;
            settingExpenseDetailViewModel.IconId = null;
            settingExpenseDetailViewModel.Icon = null;

            settingExpenseDetailViewModel.ExpenseType = expenseType;

            this.TxtTitle.Text = "新增" + this.getDateTypeName() + "类别";
        }

        public void PrepareEditExpenseConfig(SettingExpenseConfigItemViewModel settingExpenseConfigItemViewModel , int expenseType)
        {
            var settingExpenseDetailViewModel = this.DataContext as SettingExpenseDetailViewModel;
            settingExpenseDetailViewModel.ActionMode = (int)EditMode.Edit;

            settingExpenseDetailViewModel.Id = settingExpenseConfigItemViewModel.Id;
            settingExpenseDetailViewModel.ExpenseName = settingExpenseConfigItemViewModel.ExpenseName;
            // IconId is reset and only Icon, the stored path, is copied; RefreshExpenseIcons later
            // matches this path to an icon and sets IconId.
            settingExpenseDetailViewModel.IconId = null;
            settingExpenseDetailViewModel.Icon = settingExpenseConfigItemViewModel.IconPath;

            settingExpenseDetailViewModel.ExpenseType = expenseType;

            this.TxtTitle.Text = "编辑" + this.getDateTypeName() + "类别";
        }

        /// <summary>
        /// Maps ExpenseType to the title word: 1 gives "支出" (expense), and any other value, e.g. 0
        /// or 2, gives "收入" (income).
        /// </summary>
        public string getDateTypeName()
        {
            var settingExpenseDetailViewModel = this.DataContext as SettingExpenseDetailViewModel;

            if (settingExpenseDetailViewModel.ExpenseType != 1)
            {
                return "收入";
            }

            return "支出";
        }

        public void RefreshExpenseIcons()
        {
            var settingExpenseDetailViewModel = this.DataContext as SettingExpenseDetailViewModel;
            // ExpenseType is read on the UI thread before queueing, so the fetch uses the type set
            // by the latest Prepare call.
            var expenseType = settingExpenseDetailViewModel.ExpenseType;

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.ExpenseIconService.GetAll(expenseType);

                // The busy indicator is hidden before Flag is checked, so it closes on both the
                // failure and the success path.
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });

                if (!bizVo.Flag)
                {
                     this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                     return;
                }


                var expenseIconVoList = bizVo.Data;
                this.Dispatcher.Invoke(() =>
                {
                    // The collection is cleared first, so a null or empty result leaves no icons
                    // and no selection.
                    settingExpenseDetailViewModel.ExpenseIcons.Clear();
                    if (expenseIconVoList != null)
                    {
                        if (expenseIconVoList.Count > 0)
                        {                            
                            foreach (var expenseIconVo in expenseIconVoList)
                            {
                                var expenseIconViewModel = new ExpenseIconViewModel()
                                {
                                    Id = expenseIconVo.Id,
                                    Name = expenseIconVo.Name,
                                    Icon = expenseIconVo.Icon,
                                    IconType = expenseIconVo.IconType,
                                    Sort = expenseIconVo.Sort
                                };

                                settingExpenseDetailViewModel.ExpenseIcons.Add(expenseIconViewModel);
                            }

                            // Selection runs only when an Icon path is set, which is the edit
                            // case; after PrepareAddExpenseConfig, Icon is null and nothing is
                            // preselected.
                            if (!string.IsNullOrWhiteSpace(settingExpenseDetailViewModel.Icon))
                            {
                                //根据Iocn的名称进行筛选，之所以这样设计是为了，更换icon能够更加灵活
                                var expenseIconViewModel = settingExpenseDetailViewModel.ExpenseIcons.FirstOrDefault(
                                                        ei => Path.GetFileName(ei.Icon) == Path.GetFileName(settingExpenseDetailViewModel.Icon));

                                if (expenseIconViewModel != null)
                                {
                                    //选中相应的Icon
                                    settingExpenseDetailViewModel.IconId = expenseIconViewModel.Id;

                                    //滚动到当前值
                                    this.ListBoxIcon.ScrollIntoView(expenseIconViewModel);
                                }

                            }
                        }
                     
                    }                
                });
            });
        }

        private void SettingExpenseDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Icons are loaded each time the dialog's Loaded event fires, using whatever
            // ExpenseType and Icon the view model holds at that moment.
            this.RefreshExpenseIcons();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
