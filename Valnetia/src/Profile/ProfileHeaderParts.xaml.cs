/*
 * Header strip showing the logged-in user's name, membership state and avatar. All three are read
 * again from LocalSession each time RefreshUserInfo runs, which happens on every Loaded event and
 * whenever a caller asks. Its buttons pass the request to the main form, which opens the
 * membership dialog or moves to the profile page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using SeldaTro.Support;
using Valnetia.Support;

namespace Valnetia.Pages.Main
{
    /// <summary>
    /// ProfileHeaderParts.xaml 的交互逻辑：首页与个人中心顶部的用户与会员信息
    /// </summary>
    public partial class ProfileHeaderParts : Border
    {
        public ProfileHeaderParts()
        {
            InitializeComponent();
        }

        private void ProfileHeaderParts_OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshUserInfo();
        }

        /// <summary>
        /// 刷新用户信息（取登录会话）
        /// </summary>
        public void RefreshUserInfo()
        {
            // Uses the worker name, falling back to the login username only when the worker name
            // is null, not when it is empty.
            TxtBlkUsername.Text = LocalSession.WorkerName ?? LocalSession.Username;
            TxtBlkMember.Text = LocalSession.IsMember
                ? "付费会员，有效期至 " + LocalSession.EffectiveEndTime
                : "普通会员（未开通）";
            Uri avatar;
            // Only an absolute URI is turned into an image. A null, relative or malformed avatar
            // string clears the image instead of throwing.
            ImgAvatar.Source = Uri.TryCreate(LocalSession.Avatar, UriKind.Absolute, out avatar) ? new BitmapImage(avatar) : null;
        }

        /// <summary>
        /// 打开开通会员对话框
        /// </summary>
        public void ShowOpenMember()
        {
            UI.MainForm.ShowOpenMember();
        }

        private void BtnOpenMember_OnClick(object sender, RoutedEventArgs e)
        {
            ShowOpenMember();
        }

        private void BtnProfile_OnClick(object sender, RoutedEventArgs e)
        {
            UI.MainForm.RedirectProfile();
        }
    }
}
