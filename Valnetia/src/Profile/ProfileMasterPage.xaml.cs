/*
 * Drives a profile section made of a menu list box and a content host. Navigation callbacks and
 * ChangePage set MenuListBox.SelectedIndex, which raises the selection handler. That handler reads
 * the selected item's numeric Tag, checks permissions for some tags, and calls a Redirect method
 * that puts a page control into ProfileContent. Each page control is built on first use and kept
 * in cachePageContent, so returning to a menu entry shows the same instance with its state.
 * RefreshData copies LocalSession values into the ProfileMasterViewModel, and the avatar button
 * uploads an image and then binds it to the account away from the UI thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels.Profile;
using Microsoft.Win32;

namespace Valnetia.Pages.Profile
{
    /// <summary>
    /// ProfileMasterPage.xaml 的交互逻辑
    /// </summary>
    public partial class ProfileMasterPage : Border, IPage
    {
        /// <summary>
        /// Menu index chosen when navigation brings no defaultPageId; it starts at 0 and is changed
        /// only by SetPageId, which maps tag 11 to 0 through tag 17 to 6.
        /// </summary>
        private int firstPageIndex = 0;
        /// <summary>
        /// Page controls keyed by their type's FullName; entries are added once and never removed,
        /// so each page type is created at most once per ProfileMasterPage.
        /// </summary>
        private readonly Dictionary<string, object> cachePageContent = new Dictionary<string, object>();

        public ProfileMasterPage()
        {
            InitializeComponent();
        }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
            ;
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
            ;
        }

        public void OnSelfNavigated(NavigationEventArgs e)
        {
            // Unlike OnNavigatedTo, this only reselects the menu entry and does not call
            // RefreshData; with no defaultPageId nothing changes.
            if (e.Parameters != null && e.Parameters.ContainsKey("defaultPageId"))
            {
                string pageIdText = e.Parameters["defaultPageId"];
                // The parameter is a zero-based list index, not a tag: "2" selects the third item.
                // A non-numeric value makes Convert.ToInt32 throw FormatException.
                MenuListBox.SelectedIndex = Convert.ToInt32(pageIdText);
            }
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            if (e.Parameters != null && e.Parameters.ContainsKey("defaultPageId"))
            {
                string pageIdText = e.Parameters["defaultPageId"];
                // Setting SelectedIndex raises MenuListBox_OnSelectionChanged, which loads the
                // page; if that index is already selected no event fires and the current content
                // stays.
                MenuListBox.SelectedIndex = Convert.ToInt32(pageIdText);
            }
            else
            {
                MenuListBox.SelectedIndex = firstPageIndex;
            }
            // Runs after the selection so the header and view model show the current session
            // values each time the page is entered.
            RefreshData();
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            ;
        }

        private void MenuListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first added item is used; a change that only removes a selection has no
            // added items and is ignored.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                ListBoxItem selectedItem = e.AddedItems[0] as ListBoxItem;
                if (selectedItem != null)
                {
                    // Tags 11 to 17 pick the page; any other value, including a null Tag, which
                    // converts to 0, leaves the content unchanged.
                    int itemTag = Convert.ToInt32(selectedItem.Tag);
                    if (itemTag == 11)
                    {
                        RedirectBaseInfo();
                    }
                    else if (itemTag == 12)
                    {
                        RedirectSafe();
                    }
                    else if (itemTag == 13)
                    {
                        //购买权限
                        if (!UI.CheckPerms(new string[] { "log:buyer" }))
                        {
                            // When the check fails the menu selection has still moved, but the
                            // previously shown page stays in ProfileContent.
                            return;
                        }
                        RedirectBuyRecord();
                    }
                    else if (itemTag == 14)
                    {
                        //系统信息
                        RedirectSysInformation();
                    }
                    else if (itemTag == 15)
                    {
                        //登陆日志
                        if (!UI.CheckPerms(new string[] { "log:login" }))
                        {
                            return;
                        }
                        RedirectProfileLoginLog();
                    }
                    else if (itemTag == 16)
                    {
                        //操作日志
                        if (!UI.CheckPerms(new string[] { "log:operation" }))
                        {
                            return;
                        }
                        RedirectOperationLog();
                    }
                    else if (itemTag == 17)
                    {
                        //联系人
                        ProfileContactMe();
                    }
                }
            }
        }

        private void ProfileContactMe()
        {
            // Same cache-or-create pattern as each Redirect method: the first call creates the
            // page and stores it, and later calls reuse that instance.
            if (cachePageContent.ContainsKey(typeof(ProfileContactMePage).FullName))
            {
                ProfileContent.Content = cachePageContent[typeof(ProfileContactMePage).FullName];
            }
            else
            {
                ProfileContent.Content = new ProfileContactMePage();
                cachePageContent.Add(typeof(ProfileContactMePage).FullName, ProfileContent.Content);
            }
        }

        private void RedirectProfileLoginLog()
        {
            if (cachePageContent.ContainsKey(typeof(ProfileLoginLogPage).FullName))
            {
                ProfileContent.Content = cachePageContent[typeof(ProfileLoginLogPage).FullName];
            }
            else
            {
                ProfileContent.Content = new ProfileLoginLogPage();
                cachePageContent.Add(typeof(ProfileLoginLogPage).FullName, ProfileContent.Content);
            }
        }

        private void RedirectSafe()
        {
            if (cachePageContent.ContainsKey(typeof(ProfileSafePage).FullName))
            {
                ProfileContent.Content = cachePageContent[typeof(ProfileSafePage).FullName];
            }
            else
            {
                ProfileContent.Content = new ProfileSafePage();
                cachePageContent.Add(typeof(ProfileSafePage).FullName, ProfileContent.Content);
            }
        }

        public void RedirectBaseInfo()
        {
            if (cachePageContent.ContainsKey(typeof(ProfileBaseInfoPage).FullName))
            {
                ProfileContent.Content = cachePageContent[typeof(ProfileBaseInfoPage).FullName];
            }
            else
            {
                // Only this page receives the master page itself as a constructor argument.
                ProfileContent.Content = new ProfileBaseInfoPage(this);
                cachePageContent.Add(typeof(ProfileBaseInfoPage).FullName, ProfileContent.Content);
            }
        }

        public void RedirectBuyRecord()
        {
            if (cachePageContent.ContainsKey(typeof(ProfileMemberBuyOrderPage).FullName))
            {
                ProfileContent.Content = cachePageContent[typeof(ProfileMemberBuyOrderPage).FullName];
            }
            else
            {
                ProfileContent.Content = new ProfileMemberBuyOrderPage();
                cachePageContent.Add(typeof(ProfileMemberBuyOrderPage).FullName, ProfileContent.Content);
            }
        }

        public void RedirectOperationLog()
        {
            if (cachePageContent.ContainsKey(typeof(ProfileOperationLogPage).FullName))
            {
                ProfileContent.Content = cachePageContent[typeof(ProfileOperationLogPage).FullName];
            }
            else
            {
                ProfileContent.Content = new ProfileOperationLogPage();
                cachePageContent.Add(typeof(ProfileOperationLogPage).FullName, ProfileContent.Content);
            }
        }

        public void RedirectSysInformation()
        {
            if (cachePageContent.ContainsKey(typeof(ProfileSysInformationPage).FullName))
            {
                ProfileContent.Content = cachePageContent[typeof(ProfileSysInformationPage).FullName];
            }
            else
            {
                ProfileContent.Content = new ProfileSysInformationPage();
                cachePageContent.Add(typeof(ProfileSysInformationPage).FullName, ProfileContent.Content);
            }
        }

        private void ProfileMasterPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Example: ChangePage(13) sets firstPageIndex to 2 and selects the third menu item, which
        /// raises the selection handler. An unmapped pageId keeps the previous index, so the
        /// earlier entry is reselected.
        /// </summary>
        public void ChangePage(int pageId)
        {
            SetPageId(pageId);
            MenuListBox.SelectedIndex = firstPageIndex;
        }

        public void SetPageId(int pageId)
        {
            // The index equals pageId minus 11, so it only lands on the matching page if the menu
            // items are ordered by tag from 11 to 17.
            if (pageId == 11)
            {
                firstPageIndex = 0;
            }
            else if(pageId == 12)
            {
                firstPageIndex = 1;
            }
            else if(pageId == 13)
            {
                firstPageIndex = 2;
            }
            else if(pageId == 14)
            {
                firstPageIndex = 3;
            }
            else if(pageId == 15)
            {
                firstPageIndex = 4;
            }
            else if(pageId == 16)
            {
                firstPageIndex = 5;
            }
            else if(pageId == 17)
            {
                firstPageIndex = 6;
            }
        }

        public void RefreshData()
        {
            // Requires DataContext to be a ProfileMasterViewModel; any other value leaves vm null
            // and the next line throws NullReferenceException.
            ProfileMasterViewModel vm = this.DataContext as ProfileMasterViewModel;
            vm.Username = LocalSession.Username;
            vm.MemberType = LocalSession.MemberType;
            vm.RegisterTime = LocalSession.RegisterTime;
            vm.Phone = LocalSession.Phone;
            vm.Avatar = LocalSession.Avatar;
            // The LviSafeSetup menu item is shown only for purchasers, and this is re-evaluated on
            // every refresh.
            if (!LocalSession.IsPurchaser)
            {
                LviSafeSetup.Visibility = Visibility.Collapsed;
            }
            else
            {
                LviSafeSetup.Visibility = Visibility.Visible;
            }
            ProfileHeaderParts.RefreshUserInfo();
        }

        private void BtnOpenMember_OnClick(object sender, RoutedEventArgs e)
        {
            ProfileHeaderParts.ShowOpenMember();
        }

        private void BtnChangeAvatar_OnClick(object sender, RoutedEventArgs e)
        {
            // Single-file picker limited to jpg, gif and png; the dialog is owned by the window
            // that hosts this page.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "请选择要上传的图片";
            openFileDialog.Filter = @"图像文件(*.jpg;*.gif;*.png)|*.jpg;*.gif;*.png";
            openFileDialog.Multiselect = false;
            if (openFileDialog.ShowDialog(Window.GetWindow(this)) == true)
            {
                // 用户选择了文件
                string imageFileName = openFileDialog.FileName;
                // The busy indicator is shown only once an existing file is chosen; cancelling the
                // dialog or a missing file does nothing.
                if (File.Exists(imageFileName))
                {
                    BusyIndicator.Show();
                    //上传图片
                    FutureUtils.QueueWorkItem(() =>
                    {
                        //上传
                        BizVo<string> fileLinkBizVo = GBiz.ImageService.Upload(imageFileName);
                        // Upload and binding are two remote calls in sequence: the upload's Data,
                        // a file link, is passed to ChangeAvatar only when the upload's Flag is
                        // true.
                        if (!fileLinkBizVo.Flag)
                        {
                            // Inside the queued work every UI access goes through
                            // Dispatcher.Invoke; on upload failure the busy indicator is hidden
                            // here and the bind step is skipped.
                            Dispatcher.Invoke(() =>
                            {
                                UIHelper.HandleRemoteResult(fileLinkBizVo);
                                BusyIndicator.Hide();
                            });
                            return;
                        }

                        //绑定
                        BizVo<string> bizVo = GBiz.PurchaserService.ChangeAvatar(fileLinkBizVo.Data);

                        // Hidden before the bind result is checked, so both the failure and
                        // success paths leave the indicator hidden.
                        Dispatcher.Invoke(() =>
                        {
                            BusyIndicator.Hide();
                        });

                        if (!bizVo.Flag)
                        {
                            Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                            return;
                        }

                        Dispatcher.Invoke(()=>
                        {
                            // The avatar shown afterwards is the Data returned by ChangeAvatar,
                            // not the upload link.
                            Growl.Success("上传成功");
                            (this.DataContext as ProfileMasterViewModel).Avatar = bizVo.Data;
                            ProfileHeaderParts.RefreshUserInfo();
                        });
                    });
                }
            }
        }

        // 切换页面时刷新登陆信息
        public void RefreshLogin()
        {
            // Only acts when the buy-order page is the current content; for any other page the
            // cast gives null and the call is skipped.
            ProfileMemberBuyOrderPage memberProductOrderPage = ProfileContent.Content as ProfileMemberBuyOrderPage;
            memberProductOrderPage?.RefreshData();
        }
    }
}
