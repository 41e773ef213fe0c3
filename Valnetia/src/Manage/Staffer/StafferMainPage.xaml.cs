/*
 * Shows a staff list in the DgStaffer grid, bound to StafferMainViewModel. Arriving at the page
 * clears the keyword and reloads, and the search button reloads with the current keyword, page
 * index and page size. The add, edit and delete buttons each create their dialog once, passing
 * this page, and reuse it afterwards. RefreshData fetches the page on a background task, then
 * replaces the Staffers collection and scrolls the grid to the top on the UI thread.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Manage.Staffer;

namespace Valnetia.Pages.Manage.Staffer
{
    /// <summary>
    /// StafferMainPage.xaml 的交互逻辑
    /// </summary>
    public partial class StafferMainPage : Border, IPage
    {
        /// <summary>
        /// Each dialog is created on first click and kept for later opens.
        /// </summary>
        private StafferEditDialog _stafferEditDialog;
        private StafferDeleteDialog stafferDeleteDialog;
        private StafferAddDialog _stafferAddDialog;
        /// <summary>
        /// Cache for the scroll viewer inside DgStaffer, filled by GetDataGridScrollViewer.
        /// </summary>
        private ScrollViewer dataGridScrollViewer;
        private bool canRefreshPage = true;
        
        public StafferMainPage()
        {
            InitializeComponent();
        }

        private void StafferMainPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            
        }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
            // Fills the scroll viewer cache before any refresh asks for it.
            GetDataGridScrollViewer();
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
            
        }

        public void OnSelfNavigated(NavigationEventArgs e)
        {
            
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            ((StafferMainViewModel) DataContext).Keyword = null;
            // The keyword was cleared just above, so each arrival lists staff unfiltered, using
            // the page index and size already held by the view model.
            RefreshData();
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
     
        }

        /// <summary>
        /// Looks the viewer up only while the cache is null, so a failed lookup is retried on the
        /// next call.
        /// </summary>
        private ScrollViewer GetDataGridScrollViewer()
        {
            if (dataGridScrollViewer == null)
            {
                dataGridScrollViewer = this.DgStaffer.GetChild<ScrollViewer>();
            }
            return dataGridScrollViewer;
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            this.RefreshData();
        }

        private void BtnDeleteStaffer_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (stafferDeleteDialog == null)
            {
                stafferDeleteDialog = new StafferDeleteDialog(this);
            }
            // The button's DataContext is the row item, so the dialog acts on the clicked row.
            stafferDeleteDialog.DataContext = button.DataContext;
            DialogHost.Show(stafferDeleteDialog);
        }

        private void BtnAddStaffer_Click(object sender, RoutedEventArgs e)
        {
            if (_stafferAddDialog == null)
            {
                _stafferAddDialog = new StafferAddDialog(this);
            }
            // The dialog is reused, so it is prepared again before every show.
            _stafferAddDialog.PrepareAddStaffer();
            DialogHost.Show(_stafferAddDialog);
        }

        private void BtnEditStaffer_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (_stafferEditDialog == null)
            {
                _stafferEditDialog = new StafferEditDialog(this);
            }
            StafferViewModel viewModel = button.DataContext as StafferViewModel;
            // Only the row's Id is handed to the edit dialog.
            _stafferEditDialog.PrepareEditStaffer(viewModel.Id);
            DialogHost.Show(_stafferEditDialog);
        }

        public void RefreshData()
        {
            StafferMainViewModel viewModel = ((StafferMainViewModel) DataContext);
            // Query values are read here on the UI thread, so the background lambda never touches
            // the view model.
            string keyword = viewModel.Keyword;
            int pageIndex = viewModel.PageIndex;
            int pageSize = viewModel.PageSize;
            BusyIndicator.Show();
            Task.Run<BizVo<List<PurchaserStaffVo>>>(() =>
            {
                return GBiz.PurchaserStaffService.GetAllPage(keyword, pageIndex, pageSize);
            }).ContinueWith(task =>
            {
                // Hidden before any result check, so the indicator closes on both the success and
                // the error paths.
                BusyIndicator.Hide();
                if (task.IsCompleted)
                {
                    BizVo<List<PurchaserStaffVo>> result = task.Result;
                    // On a false Flag the result goes to HandleRemoteResult and the current list
                    // stays as it was.
                    if (!result.Flag)
                    {
                        UIHelper.HandleRemoteResult(result);
                        return;
                    }

                    List<PurchaserStaffVo> staffers = result.Data;
                    // The collection is emptied first, so the grid shows only the page just
                    // fetched.
                    viewModel.Staffers.Clear();
                    foreach (PurchaserStaffVo staffer in staffers)
                    {
                        StafferViewModel stafferViewModel = new StafferViewModel()
                        {
                            Id = staffer.Id,
                            StaffName = staffer.StaffName,
                            StaffPhone = staffer.StaffPhone,
                            Status = staffer.Status,
                            Username = staffer.Username,
                            LastUpdateTime = staffer.LastUpdateTime,
                            RoleId = staffer.RoleId,
                            RoleName = staffer.RoleName,
                            AddTime = staffer.AddTime
                        };

                        viewModel.Staffers.Add(stafferViewModel);
                    }
                    
                    // Resets the scroll position so the new page starts at its first row.
                    GetDataGridScrollViewer().ScrollToTop();
                    
                }
            },TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
