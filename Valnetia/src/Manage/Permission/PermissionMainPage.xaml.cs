/*
 * Code-behind for the role permission page. RefreshData loads roles and the full permission
 * catalogue on a worker thread, then rebuilds the page's view-model lists on the UI thread.
 * Picking a role in ListBoxRole shows a reused read-only view holding only that role's granted
 * permissions. Adding or editing a role shows a reused edit view, filled either from the chosen
 * role or from the catalogue with every box cleared. The cached role id and the per-type view
 * cache are shared by these paths, and the catalogue used by the new-role form is only filled once
 * RefreshData has completed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Manage.Permission;

namespace Valnetia.Pages.Manage.Permission
{
    /// <summary>
    /// PermissionMainPage.xaml 的交互逻辑
    /// </summary>
    public partial class PermissionMainPage : Border, IPage
    {
        /// <summary>
        /// Id of the role last shown. It lets a refresh select the same role again, and it is
        /// cleared when a new role is started and when the page unloads.
        /// </summary>
        private string cacheRoleId;

        public string CacheRoleId
        {
            get { return cacheRoleId; }
            set { cacheRoleId = value; }
        }

        /// <summary>
        /// Holds one instance of each child view, keyed by its type's full name, so each view and
        /// its DataContext are built once and then refilled on later visits.
        /// </summary>
        private Dictionary<string, object> cacheContent = new Dictionary<string, object>();

        public PermissionMainPage()
        {
            InitializeComponent();
        }

        private void ListBoxRole_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RedirectRoleView();
        }

        /// <summary>
        /// Fills the cached read-only role view from the first selected role, copying only granted
        /// permissions. For example, if type A has p1 granted and p2 not, and type B has nothing
        /// granted, the view lists A with p1 only.
        /// </summary>
        public void RedirectRoleView()
        {
            // With no selection, for example after the role list has been cleared, the else branch
            // writes cacheRoleId back into the view model's SelectedRoleId.
            if (ListBoxRole.SelectedItems != null && ListBoxRole.SelectedItems.Count > 0)
            {
                PermsRolePartsViewModel viewModel = ListBoxRole.SelectedItems[0] as PermsRolePartsViewModel;
                PermissionRoleParts permissionRoleParts;
                if (cacheContent.ContainsKey(typeof (PermissionRoleParts).FullName))
                {
                    permissionRoleParts = cacheContent[typeof (PermissionRoleParts).FullName]
                        as PermissionRoleParts;
                }
                else
                {
                    // The view is created once with a reference to this page and is then cached
                    // for all later selections.
                    permissionRoleParts = new PermissionRoleParts(this);
                    cacheContent.Add(typeof (PermissionRoleParts).FullName, permissionRoleParts);
                }

                permissionRoleParts.PermsRolePartsViewModel = viewModel;
                cacheRoleId = viewModel.Id;

                PermissionRolePartsViewModel datacontext = permissionRoleParts.DataContext as PermissionRolePartsViewModel;
                // The view is reused, so the previous role's permission types are removed before
                // the new role's types are copied in.
                datacontext.PermissionTypes.Clear();
                datacontext.RoleId = viewModel.Id;
                datacontext.RoleName = viewModel.RoleName;
                if (datacontext.PermissionTypes != null)
                {
                    // New view-model objects are built here, so the role's own objects in the list
                    // are not shared with the display view.
                    foreach (PermsTypePartsViewModel permissions in viewModel.PermissionTypeList)
                    {
                        PermsTypePartsViewModel permsTypePartsViewModel = new PermsTypePartsViewModel();
                        permsTypePartsViewModel.Id = permissions.Id;
                        permsTypePartsViewModel.PermissionTypeName = permissions.PermissionTypeName;
                        if (permissions.Permissions != null && permissions.Permissions.Count > 0)
                        {
                            foreach (PermsPartsViewModel viewModel2 in permissions.Permissions)
                            {
                                // Only granted permissions are copied, and each copy is marked
                                // selected.
                                if (viewModel2.IsSelected)
                                {
                                    PermsPartsViewModel permsPartsViewModel = new PermsPartsViewModel(permsTypePartsViewModel);
                                    permsPartsViewModel.Id = viewModel2.Id;
                                    permsPartsViewModel.PermissionName = viewModel2.PermissionName;
                                    permsPartsViewModel.IsSelected = true;
                                    permsTypePartsViewModel.Permissions.Add(permsPartsViewModel);
                                }
                            }

                            // A type is added only if at least one permission was copied. Types
                            // with a null or empty permission list are never added.
                            if (permsTypePartsViewModel.Permissions.Count > 0)
                            {
                                datacontext.PermissionTypes.Add(permsTypePartsViewModel);
                            }
                        }
                    }

                    // The content is assigned only when a different view is showing, so
                    // re-selecting a role refills the view without swapping the control.
                    if (PermissionContent.Content != permissionRoleParts)
                    {
                        PermissionContent.Content = permissionRoleParts;
                    }
                }
            }
            else if (!string.IsNullOrWhiteSpace(cacheRoleId))
            {
                ((PermissionMainViewModel) DataContext).SelectedRoleId = cacheRoleId;
            }
        }

        /// <summary>
        /// Shows the edit view. A null argument starts a new role; otherwise the given role is
        /// loaded for editing. It also resets the main view model's Status to 0.
        /// </summary>
        public void RedirectRoleEditView(PermsRolePartsViewModel permsRolePartsViewModel = null)
        {
            PermissionMainViewModel viewModel = DataContext as PermissionMainViewModel;
            viewModel.Status = 0;

            PermissionRoleEditParts permissionRoleEditParts;
            if (cacheContent.ContainsKey(typeof(PermissionRoleEditParts).FullName))
            {
                permissionRoleEditParts =
                    cacheContent[typeof(PermissionRoleEditParts).FullName] as
                        PermissionRoleEditParts;
            }
            else
            {
                permissionRoleEditParts = new PermissionRoleEditParts(this);
                cacheContent.Add(typeof(PermissionRoleEditParts).FullName, permissionRoleEditParts);
            }
            // This is set on every call, even when the form below is not rebuilt.
            permissionRoleEditParts.PermsRolePartsViewModel = permsRolePartsViewModel;

            // The form is filled only when the edit view is not already showing. If it is showing,
            // its current contents are kept.
            if (PermissionContent.Content != permissionRoleEditParts)
            {
                PermissionRoleEditPartsViewModel datacontext =
                    permissionRoleEditParts.DataContext as
                        PermissionRoleEditPartsViewModel;
                datacontext.PermissionTypes.Clear();
                // When editing, every permission is copied with its current granted state, so the
                // form shows the full checklist. The edit view model is passed as the parent of
                // each type.
                if (permsRolePartsViewModel != null)
                {
                    datacontext.RoleId = permsRolePartsViewModel.Id;
                    datacontext.RoleName = permsRolePartsViewModel.RoleName;
                    foreach (PermsTypePartsViewModel permissions in permsRolePartsViewModel.PermissionTypeList)
                    {
                        PermsTypePartsViewModel permsTypePartsViewModel = new PermsTypePartsViewModel(datacontext);
                        permsTypePartsViewModel.Id = permissions.Id;
                        permsTypePartsViewModel.PermissionTypeName = permissions.PermissionTypeName;
                        if (permissions.Permissions != null && permissions.Permissions.Count > 0)
                        {
                            foreach (PermsPartsViewModel model in permissions.Permissions)
                            {
                                PermsPartsViewModel permsPartsViewModel = new PermsPartsViewModel(permsTypePartsViewModel);
                                permsPartsViewModel.Id = model.Id;
                                permsPartsViewModel.PermissionName = model.PermissionName;
                                permsPartsViewModel.IsSelected = model.IsSelected;
                                permsTypePartsViewModel.Permissions.Add(permsPartsViewModel);
                            }
                        }
                        // Unlike the read-only view, every type is added here, including types
                        // with no permissions.
                        datacontext.PermissionTypes.Add(permsTypePartsViewModel);
                    }
                }
                else
                {
                    // For a new role, the previously selected role is kept in BeforeRoleId, and
                    // both cacheRoleId and SelectedRoleId are cleared so that no role stays
                    // selected.
                    permissionRoleEditParts.BeforeRoleId = viewModel.SelectedRoleId;
                    cacheRoleId = null;
                    viewModel.SelectedRoleId = null;
                    datacontext.RoleId = null;
                    datacontext.RoleName = null;
                    // This catalogue is filled by RefreshData. Before the first load completes it
                    // is empty, and the new-role form then has no types.
                    if (viewModel.OwnPermissionTypeList != null && viewModel.OwnPermissionTypeList.Count > 0)
                    {
                        foreach (PermsTypePartsViewModel permissions in viewModel.OwnPermissionTypeList)
                        {
                            PermsTypePartsViewModel permsTypePartsViewModel = new PermsTypePartsViewModel(datacontext);
                            permsTypePartsViewModel.Id = permissions.Id;
                            permsTypePartsViewModel.PermissionTypeName = permissions.PermissionTypeName;
                            if (permissions.Permissions != null && permissions.Permissions.Count > 0)
                            {
                                foreach (PermsPartsViewModel model in permissions.Permissions)
                                {
                                    PermsPartsViewModel permsPartsViewModel = new PermsPartsViewModel(permsTypePartsViewModel);
                                    permsPartsViewModel.Id = model.Id;
                                    permsPartsViewModel.PermissionName = model.PermissionName;
                                    permsPartsViewModel.IsSelected = false;
                                    permsTypePartsViewModel.Permissions.Add(permsPartsViewModel);
                                }
                            }
                            datacontext.PermissionTypes.Add(permsTypePartsViewModel);
                        }
                    }
                }
                

                PermissionContent.Content = permissionRoleEditParts;
            }
        }

        private void PermissionMainPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// These navigation hooks are part of IPage. Only OnNavigatedTo does any work.
        /// </summary>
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
        /// The data is reloaded each time the page is navigated to.
        /// </summary>
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            RefreshData();
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            
        }

        /// <summary>
        /// Fetches data on the thread pool and runs the continuation on the caller's
        /// synchronization context. It must be called from the UI thread, because
        /// FromCurrentSynchronizationContext throws when there is no current context.
        /// </summary>
        public void RefreshData()
        {
            // The view model is read here, before the task starts, and the continuation uses this
            // captured reference.
            PermissionMainViewModel viewModel = DataContext as PermissionMainViewModel;
            Task<BizVo<PurchaserRolePermissionVo>> task = Task.Run<BizVo<PurchaserRolePermissionVo>>(() =>
            {
                return GBiz.PurchaserRoleService.GetRolePermissionList();
            });
            BusyIndicator.Show();
            task.ContinueWith(task1 =>
            {
                // The busy indicator is hidden first, before the result is examined.
                BusyIndicator.Hide();
                if (task1.IsCompleted)
                {
                    BizVo<PurchaserRolePermissionVo> result = task1.Result;
                    // On a failed result, the remote handler is called and the method returns
                    // before anything is cleared, so the lists keep their previous contents.
                    if (!result.Flag)
                    {
                        UIHelper.HandleRemoteResult(result);
                        return;
                    }
                    List<PurchaserRoleVo> roles = result.Data.PurchaserRoleList;
                    // The role list is rebuilt from scratch. Each role carries its full permission
                    // tree, and the server's selection flag marks the granted permissions.
                    viewModel.Roles.Clear();
                    if (roles != null)
                    {
                        foreach (PurchaserRoleVo staffer in roles)
                        {
                            PermsRolePartsViewModel stafferViewModel = new PermsRolePartsViewModel()
                            {
                                Id = staffer.Id,
                                RoleName = staffer.RoleName,
                                Description = staffer.Description,
                                Status = staffer.Status,
                                AddTime = staffer.AddTime,
                                LastUpdateTime = staffer.LastUpdateTime,
                            };

                            List<SysPermissionTypeVo> sysPermissionTypeList = staffer.SysPermissionTypeList;
                            if (sysPermissionTypeList != null && sysPermissionTypeList.Count > 0)
                            {
                                foreach (SysPermissionTypeVo sysPermissionTypeVo in sysPermissionTypeList)
                                {
                                    PermsTypePartsViewModel permsTypePartsViewModel = new PermsTypePartsViewModel();
                                    permsTypePartsViewModel.Id = sysPermissionTypeVo.Id;
                                    permsTypePartsViewModel.PermissionTypeName = sysPermissionTypeVo.Name;

                                    List<SysPermissionVo> sysPermissionList = sysPermissionTypeVo.SysPermissionList;
                                    if (sysPermissionList != null && sysPermissionList.Count > 0)
                                    {
                                        foreach (SysPermissionVo sysPermissionVo in sysPermissionList)
                                        {
                                            PermsPartsViewModel permsPartsViewModel = new PermsPartsViewModel();
                                            permsPartsViewModel.Id = sysPermissionVo.Id;
                                            permsPartsViewModel.PermissionName = sysPermissionVo.PermsName;
                                            // Only the value 1 counts as granted. For example,
                                            // Selected 1 gives true, while 0 or any other value
                                            // gives false.
                                            permsPartsViewModel.IsSelected = sysPermissionVo.Selected == 1;

                                            permsTypePartsViewModel.Permissions.Add(permsPartsViewModel);
                                        }
                                    }

                                    stafferViewModel.PermissionTypeList.Add(permsTypePartsViewModel);

                                }
                            }

                            viewModel.Roles.Add(stafferViewModel);
                        }
                        if (viewModel.Roles.Count > 0)
                        {
                            // The cached role is kept if it is still in the new list. Otherwise
                            // the first role is used. For example, if the cache holds "r2" and r2
                            // was deleted, the first role's id replaces it.
                            if (cacheRoleId == null
                                || viewModel.Roles.Any(x => x.Id == cacheRoleId) == false)
                            {
                                cacheRoleId = viewModel.Roles.FirstOrDefault().Id;
                            }

                            // With zero roles, this step is skipped and SelectedRoleId keeps its
                            // old value.
                            viewModel.SelectedRoleId = cacheRoleId;
                        }
                    }

                    // The catalogue of all permission types, used to build the new-role form with
                    // every permission unselected.
                    List<SysPermissionTypeVo> sysPermissionTypeEzList = result.Data.SysPermissionTypeList;
                    // The catalogue is cleared even when the server sends no list, so in that case
                    // it ends up empty.
                    viewModel.OwnPermissionTypeList.Clear();
                    if (sysPermissionTypeEzList != null && sysPermissionTypeEzList.Count > 0)
                    {
                        foreach (SysPermissionTypeVo sysPermissionTypeVo in sysPermissionTypeEzList)
                        {
                            PermsTypePartsViewModel permsTypePartsViewModel = new PermsTypePartsViewModel();
                            permsTypePartsViewModel.Id = sysPermissionTypeVo.Id;
                            permsTypePartsViewModel.PermissionTypeName = sysPermissionTypeVo.Name;

                            List<SysPermissionVo> sysPermissionList = sysPermissionTypeVo.SysPermissionList;
                            if (sysPermissionList != null && sysPermissionList.Count > 0)
                            {
                                foreach (SysPermissionVo sysPermissionVo in sysPermissionList)
                                {
                                    PermsPartsViewModel permsPartsViewModel = new PermsPartsViewModel(permsTypePartsViewModel);
                                    permsPartsViewModel.Id = sysPermissionVo.Id;
                                    permsPartsViewModel.PermissionName = sysPermissionVo.PermsName;
                                    permsPartsViewModel.IsSelected = false;

                                    permsTypePartsViewModel.Permissions.Add(permsPartsViewModel);
                                }
                            }

                            viewModel.OwnPermissionTypeList.Add(permsTypePartsViewModel);

                        }
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Adding a role opens the edit view with no role, which takes the new-role path.
        /// </summary>
        private void BtnAddRole_OnClick(object sender, RoutedEventArgs e)
        {
            RedirectRoleEditView();
        }

        private void PermissionMainPage_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clearing the cache makes the next load fall back to the first role.
            cacheRoleId = null;
        }
    }
}
