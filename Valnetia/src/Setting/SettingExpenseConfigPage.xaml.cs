/*
 * Shows the income or expense categories in a paged grid and fetches each page from
 * GBiz.ExpenseConfigService on a queued work item, handing results back to the UI thread through
 * Dispatcher.Invoke. RefreshData resets to page 1 and replaces the rows. Scrolling to the bottom
 * calls RefreshPageData, which requests the next page and appends its rows. A null or empty page
 * switches scroll paging off until the next RefreshData. The radio buttons set ExpenseType and
 * reload, and the add, edit and delete buttons open dialogs that are created once and then reused.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Setting;

namespace Valnetia.Pages.Setting
{
    //收支分类设置
    public partial class SettingExpenseConfigPage
    {
        private static readonly object Lock = new object();
        /// <summary>
        /// Gate for scroll-triggered paging: RefreshData sets it to true, and RefreshPageData
        /// clears it when a page comes back null or empty.
        /// </summary>
        private bool canRefreshPage = true;
        private int serial = 1;
        /// <summary>
        /// Both dialogs are built on first use with this page passed in, and are reused for every
        /// later click.
        /// </summary>
        private SettingExpenseDetailDialog settingExpenseDetailDialog;
        private SettingExpenseConfigDeleteDialog settingExpenseConfigDeleteDialog;

        /// <summary>
        /// Cached by GetDataGridScrollViewer after the first lookup.
        /// </summary>
        private ScrollViewer dataGridScrollViewer;
        public SettingExpenseConfigPage()
        {
            this.InitializeComponent();
        }

        private void SettingExpenseConfigPage_OnLoaded(object sender, RoutedEventArgs e)
        {
         
        }

        /// <summary>
        /// Paging values are copied into locals on the UI thread before queueing, so the worker
        /// uses a fixed snapshot.
        /// </summary>
        public void RefreshData()
        {
            var settingExpenseConfigViewModel = this.DataContext as SettingExpenseConfigViewModel;

            this.canRefreshPage = true;
            //这样写，才能保存数值
            var pageIndex = settingExpenseConfigViewModel.PageIndex = 1;
            var pageSize = settingExpenseConfigViewModel.PageSize;
            var expenseType = settingExpenseConfigViewModel.ExpenseType;
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.ExpenseConfigService.GetAllByPage(expenseType, pageIndex , pageSize);

                this.Dispatcher.Invoke(() =>
                {
                    // The indicator is hidden before Flag is checked, so it also goes away when
                    // the call fails.
                    BusyIndicator.Hide();
                });

                // On failure the existing rows stay as they were and only the remote result is
                // handled.
                if (!bizVo.Flag)
                {
                     this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                     return;
                }


                var expenseConfigVoList = bizVo.Data;

                this.Dispatcher.Invoke(() =>
                {
                    // Clearing before adding makes this a full replacement; when Data is null the
                    // grid ends up empty.
                    settingExpenseConfigViewModel.ExpenseConfigItems.Clear();
                    if (expenseConfigVoList != null)
                    {
                        foreach (var expenseConfigVo in expenseConfigVoList)
                        {
                            var item = new SettingExpenseConfigItemViewModel()
                            {
                                Serial = expenseConfigVo.Serial.GetValueOrDefault(),
                                Id = expenseConfigVo.Id,
                                ExpenseName = expenseConfigVo.Name,
                                IconPath =  expenseConfigVo.Icon,
                                Sequence = expenseConfigVo.Sort
                            };

                            settingExpenseConfigViewModel.ExpenseConfigItems.Add(item);
                        }
                    }

                    // Returns the view to the first row of the freshly loaded list.
                    this.GetDataGridScrollViewer().ScrollToTop();
                });
            });

        }
   

        /// <summary>
        /// Finds the first ScrollViewer inside GdExpenseConfig on the first call and caches it for
        /// later calls.
        /// </summary>
        private ScrollViewer GetDataGridScrollViewer()
        {
            if (this.dataGridScrollViewer == null)
            {
                this.dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(this.GdExpenseConfig);
            }

            return this.dataGridScrollViewer;
        }

        /// <summary>
        /// ExpenseType becomes 2 only when the button is checked, but the reload runs whatever
        /// IsChecked holds.
        /// </summary>
        private void RioBtnIncome_OnChecked(object sender, RoutedEventArgs e)
        {
            var settingExpenseConfigViewModel = this.DataContext as SettingExpenseConfigViewModel;
            if (this.RioBtnIncome.IsChecked.HasValue)
            {
                if (this.RioBtnIncome.IsChecked.Value)
                {
                    settingExpenseConfigViewModel.ExpenseType = 2;
                }
            }

            this.RefreshData();
        }

        /// <summary>
        /// Same as the income handler, but with ExpenseType 1.
        /// </summary>
        private void RioBtnOutcome_OnChecked(object sender, RoutedEventArgs e)
        {
            var settingExpenseConfigViewModel = this.DataContext as SettingExpenseConfigViewModel;
            if (this.RioBtnOutcome.IsChecked.HasValue)
            {
                if (this.RioBtnOutcome.IsChecked.Value)
                {
                    settingExpenseConfigViewModel.ExpenseType = 1;
                }
            }
                this.RefreshData();
        }

        private void BtnAddExpenseConfig_OnClick(object sender, RoutedEventArgs e)
        {
            var settingExpenseConfigViewModel = this.DataContext as SettingExpenseConfigViewModel;

            if (this.settingExpenseDetailDialog == null)
            {
                this.settingExpenseDetailDialog = new SettingExpenseDetailDialog(this);
            }

            // The dialog is prepared with the current ExpenseType each time, because the same
            // instance is shared across opens.
            this.settingExpenseDetailDialog.PrepareAddExpenseConfig(settingExpenseConfigViewModel.ExpenseType);
            DialogHost.Show(this.settingExpenseDetailDialog);
        }

        private void BtnItemEdit_OnClick(object sender, RoutedEventArgs e)
        {
            var settingExpenseConfigViewModel = this.DataContext as SettingExpenseConfigViewModel;
            // The row's item view model is taken from the clicked button's DataContext.
            var settingExpenseConfigItemViewModel = (sender as Button).DataContext as SettingExpenseConfigItemViewModel;

            if (this.settingExpenseDetailDialog == null)
            {
                this.settingExpenseDetailDialog = new SettingExpenseDetailDialog(this);
            }

            this.settingExpenseDetailDialog.PrepareEditExpenseConfig(settingExpenseConfigItemViewModel, settingExpenseConfigViewModel.ExpenseType);
            DialogHost.Show(this.settingExpenseDetailDialog);
        }

        private void BtnItemDelete_OnClick(object sender, RoutedEventArgs e)
        {
            var settingExpenseConfigItemViewModel = (sender as Button).DataContext as SettingExpenseConfigItemViewModel;

            if (this.settingExpenseConfigDeleteDialog == null)
            {
                this.settingExpenseConfigDeleteDialog = new SettingExpenseConfigDeleteDialog(this);
            }


            // The dialog is bound to the clicked row's item, replacing whatever row it showed
            // before.
            this.settingExpenseConfigDeleteDialog.DataContext = settingExpenseConfigItemViewModel;
            DialogHost.Show(this.settingExpenseConfigDeleteDialog);
        }


        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scrollViewer = e.OriginalSource as ScrollViewer;
            // Fires only on real vertical movement that ends at the bottom. For example, with
            // ScrollableHeight 500, an offset of 500 loads more rows, but 499 does not.
            if (e.VerticalChange != 0 && e.VerticalOffset == scrollViewer.ScrollableHeight && this.canRefreshPage)
            {
                this.RefreshPageData();
            }
        }


        /// <summary>
        /// PageIndex is incremented on the UI thread before the work is queued. After RefreshData
        /// it is 1, so the first scroll to the bottom requests page 2.
        /// </summary>
        private void RefreshPageData()
        {
            var settingAccountConfigViewModel = this.DataContext as SettingExpenseConfigViewModel;

            var pageIndex = ++settingAccountConfigViewModel.PageIndex;
            var pageSize = settingAccountConfigViewModel.PageSize;
            var expenseType = settingAccountConfigViewModel.ExpenseType;
            // No busy indicator is shown here, so the worker fetches while the grid stays usable.
            FutureUtils.QueueWorkItem(() =>
            {
               var bizVo = GBiz.ExpenseConfigService.GetAllByPage(expenseType, pageIndex, pageSize);

                if (!bizVo.Flag)
                {
                     this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                     return;
                }
                
                var expenseConfigVoList = bizVo.Data;

                this.Dispatcher.Invoke(() =>
                {
                    // Rows are appended to the existing list, with no clear.
                    if (expenseConfigVoList != null)
                    {
                        foreach (var expenseConfigVo in expenseConfigVoList)
                        {
                            var item = new SettingExpenseConfigItemViewModel()
                            {
                                Serial = expenseConfigVo.Serial.GetValueOrDefault(),
                                Id = expenseConfigVo.Id,
                                ExpenseName = expenseConfigVo.Name,
                                IconPath = expenseConfigVo.Icon,
                                Sequence = expenseConfigVo.Sort
                            };

                            settingAccountConfigViewModel.ExpenseConfigItems.Add(item);
                        }
                    }
                });

                // An empty page stops further scroll loads. PageIndex stays at the value that
                // returned nothing, for example 3, until RefreshData resets it to 1.
                if (expenseConfigVoList == null || expenseConfigVoList.Count == 0)
                {
                    this.canRefreshPage = false;
                }

            });
        }
    }
}
