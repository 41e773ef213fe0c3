/*
 * Hosts the login flow in one window whose LoginContentControl shows a single page at a time. Each
 * navigation method builds its page on first use, keeps it in a field and reuses it after that, so
 * a page's view model keeps whatever was entered until a clean flag or a caller-supplied value
 * overwrites it. Most switches are skipped when a page of the target type is already showing. On
 * load the password login page is shown unless content was already set, and TransferMainPage hands
 * over to a new MainWindow and closes this window.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Valnetia.Pages.Login;
using Valnetia.Support;
using Valnetia.ViewModels.Login;

namespace Valnetia
{
    /// <summary>
    /// 登录窗口
    /// </summary>
    public partial class LoginWindow
    {
        // 密码登录页面
        private PasswordLoginPage _passwordLoginPage;

        // 验证码登录页面
        private CodeLoginPage _codeLoginPage;

        // 找回密码页面
        private FindPasswordPage _findPasswordPage;

        // 设置新密码页面
        private FindNewPasswordPage _findNewPasswordPage;

        // 找回用户名页面
        private FindUsernamePage _findUsernamePage;

        // 填写新用户名页面
        private FindNewUsernamePage _findNewUsernamePage;

        // 找回用户名成功页面
        private FindUsernameSuccessPage _findUsernameSuccessPage;

        // 注册用户页面
        private RegisterUserPage _registerUserPage;

        // 注册用户成功页面
        private RegisterUserSuccessPage _registerUserSuccessPage;

        // 找回密码成功页面
        private FindPasswordSuccessPage _findPasswordSuccessPage;

        // 扫码登录
        private ScanCodeLoginPage _scanCodeLoginPage;

        // 注册设置密码
        private RegisterPasswordPage _registerPasswordPage;

        // 信任新设备验证手机
        private NewDeviceVerifyPage _newDeviceVerifyPage;

        /// <summary>
        /// 登录窗口构造函数
        /// </summary>
        public LoginWindow()
        {
            // Must run first: LoginContentControl and the XAML-declared handlers exist only after
            // the markup is loaded.
            InitializeComponent();
        }

        /// <summary>
        /// 初始化窗口来源
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSourceInitialized(System.EventArgs e)
        {
            // WPF calls this once the window's Win32 source exists, before Loaded fires; the base
            // call runs first so that source is set up before the window is stored on UI.
            base.OnSourceInitialized(e);
            UI.CurrentForm = this;
            UI.LoginForm = this;
        }

        /// <summary>
        /// 加载完成时事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // 重置第一次加载Idle事件
            UI.ResetFirstRendered();
            // 登录页面没有内容的话，初始化密码登录页面
            if (LoginContentControl.Content == null)
                RedirectPasswordLoginPage();
        }

        /// <summary>
        /// 窗口关闭时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoginWindow_OnClosing(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// 点击拖动窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left mouse button is down, which holds here because
            // this is the MouseLeftButtonDown handler; the call returns once the button is
            // released.
            DragMove();
        }

        #region 页面交互

        /// <summary>
        /// 更改为密码登录页面
        /// </summary>
        /// <param name="username">登录用户名（可选）</param>
        public void RedirectPasswordLoginPage(string username = null)
        {
            // Because of this type check, calling while the password page already shows changes
            // nothing, and a username passed in is then not applied.
            if (!(LoginContentControl.Content is PasswordLoginPage))
            {
                // Built once and kept; unlike the other pages, the window is attached through the
                // LoginWindow property rather than the constructor.
                if(_passwordLoginPage == null) {
                    _passwordLoginPage = new PasswordLoginPage();
                    _passwordLoginPage.LoginWindow = this;
                }
                var viewModel = _passwordLoginPage.DataContext as PasswordLoginViewModel;
                // A null or blank username leaves the cached view model's previous value, so
                // returning to this page keeps what was typed earlier.
                if (!string.IsNullOrWhiteSpace(username))
                    viewModel.Username = username;
                // Assigning Content swaps the displayed page; the page being replaced stays alive
                // in its own field for later reuse.
                LoginContentControl.Content = _passwordLoginPage;
            }
        }

        /// <summary>
        /// 更改为验证码登录页面
        /// </summary>
        /// <param name="phone">验证码登录手机号（可选）</param>
        public void RedirectCodeLoginPage(string phone = null)
        {
            if (!(LoginContentControl.Content is CodeLoginPage))
            {
                if (_codeLoginPage == null)
                {
                    // Created once with the window passed in; later calls reuse it, so its view
                    // model state survives leaving and coming back.
                    _codeLoginPage = new CodeLoginPage(this);
                }
                var viewModel = _codeLoginPage.DataContext as CodeLoginViewModel;
                // As with the username above, a null or blank phone keeps the phone already held
                // by the reused view model.
                if (!string.IsNullOrWhiteSpace(phone))
                    viewModel.Phone = phone;
                LoginContentControl.Content = _codeLoginPage;
            }
        }

        /// <summary>
        /// 更改为找回密码页面
        /// </summary>
        public void RedirectFindPasswordPage(bool clean = false)
        {
            if (!(LoginContentControl.Content is FindPasswordPage))
            {
                if (_findPasswordPage == null)
                    _findPasswordPage = new FindPasswordPage(this);
                // 是否清空内容，用于从密码登录找回密码和从找回用户名找回密码
                if (clean)
                {
                    // With clean set, the phone and code on the reused page are cleared; without
                    // it the entries from the last visit remain.
                    var viewModel = _findPasswordPage.DataContext as FindPasswordViewModel;
                    viewModel.Phone = null;
                    viewModel.ValidCode = null;
                }
                LoginContentControl.Content = _findPasswordPage;
            }
        }

        /// <summary>
        /// 更改为设置新密码页面
        /// </summary>
        public void RedirectFindNewPasswordPage()
        {
            if (!(LoginContentControl.Content is FindNewPasswordPage))
            {
                // The new-password page receives the find-password page field as it stands when
                // first built; later calls reuse that instance and never pass the reference again.
                if (_findNewPasswordPage == null)
                    _findNewPasswordPage = new FindNewPasswordPage(this,_findPasswordPage);
                LoginContentControl.Content = _findNewPasswordPage;
            }
        }

        /// <summary>
        /// 更改为找回用户名页面
        /// </summary>
        public void RedirectFindUsernamePage(bool clean = false)
        {
            if (!(LoginContentControl.Content is FindUsernamePage))
            {
                if (_findUsernamePage == null)
                {
                    _findUsernamePage = new FindUsernamePage(this);
                }
                // 是否清空内容
                if (clean)
                {
                    // Same reset rule as the find-password page: clean clears phone and code,
                    // otherwise earlier input stays.
                    var viewModel = _findUsernamePage.DataContext as FindUsernameViewModel;
                    viewModel.Phone = null;
                    viewModel.Code = null;
                }
                LoginContentControl.Content = _findUsernamePage;
            }
        }

        /// <summary>
        /// 更改为填写新用户名页面
        /// </summary>
        public void RedirectFindNewUsernamePage()
        {
            if (!(LoginContentControl.Content is FindNewUsernamePage))
            {
                // The find-username page reference is captured only at first construction, in the
                // same way as the new-password page.
                if(_findNewUsernamePage == null)
                    _findNewUsernamePage = new FindNewUsernamePage(this, _findUsernamePage);
                LoginContentControl.Content = _findNewUsernamePage;
            }
        }

        /// <summary>
        /// 更改为找回用户名成功页面
        /// </summary>
        public void RedirectFindUsernameSuccessPage()
        {
            if (!(LoginContentControl.Content is FindUsernameSuccessPage))
            {
                // These redirects take no clean flag, so a reused success page is shown in
                // whatever state it was left.
                if (_findUsernameSuccessPage == null)
                    _findUsernameSuccessPage = new FindUsernameSuccessPage(this);
                LoginContentControl.Content = _findUsernameSuccessPage;
            }
        }

        /// <summary>
        /// 更改为注册页面
        /// </summary>
        public void RedirectRegisterPage(bool clean = false)
        {
            if (!(LoginContentControl.Content is RegisterUserPage))
            {
                if (_registerUserPage == null)
                    _registerUserPage = new RegisterUserPage(this);
                // 是否重置
                if (clean)
                {
                    // Clean clears the registration phone and code; without it a return to this
                    // page shows the previous entries.
                    var viewModel = _registerUserPage.DataContext as RegisterUserViewModel;
                    viewModel.Phone = null;
                    viewModel.ValidCode = null;
                }
                LoginContentControl.Content = _registerUserPage;
            }
        }

        /// <summary>
        /// 更改为注册成功页面
        /// </summary>
        public void RedirectRegisterUserSuccessPage()
        {
            if (!(LoginContentControl.Content is RegisterUserSuccessPage))
            {
                if (_registerUserSuccessPage == null)
                    _registerUserSuccessPage = new RegisterUserSuccessPage(this);
                LoginContentControl.Content = _registerUserSuccessPage;
            }
        }
        
        /// <summary>
        /// 更改为找回密码成功提示
        /// </summary>
        public void ChangeFindPasswordSuccessContent()
        {
            if (!(LoginContentControl.Content is FindPasswordSuccessPage))
            {
                if (_findPasswordSuccessPage == null)
                    _findPasswordSuccessPage = new FindPasswordSuccessPage(this);
                LoginContentControl.Content = _findPasswordSuccessPage;
            }
        }

        /// <summary>
        /// 扫码登录
        /// </summary>
        public void RedirectScanCodeLoginPage()
        {
            if (!(LoginContentControl.Content is ScanCodeLoginPage))
            {
                if (_scanCodeLoginPage == null)
                    _scanCodeLoginPage = new ScanCodeLoginPage(this);
                // Read before Content is replaced; reading it afterwards would store the scan page
                // itself, so TopObject holds whichever page was showing when the call was made.
                _scanCodeLoginPage.TopObject = LoginContentControl.Content;
                LoginContentControl.Content = _scanCodeLoginPage;
            }
        }

        /// <summary>
        /// 注册设置密码
        /// </summary>
        /// <param name="topObject"></param>
        public void RedirectRegisterPasswordPage(object topObject)
        {
            if (!(LoginContentControl.Content is RegisterPasswordPage))
            {
                if (_registerPasswordPage == null)
                    _registerPasswordPage = new RegisterPasswordPage(this);
                // Same ordering as the scan page: the current content is recorded as TopObject
                // before this page replaces it.
                _registerPasswordPage.TopObject = LoginContentControl.Content;
                LoginContentControl.Content = _registerPasswordPage;
            }
        }

        /// <summary>
        /// 受信任设备验证手机提示
        /// </summary>
        /// <param name="phone"></param>
        public void RedirectNewDeviceVerifyPage(string phone)
        {
            if (!(LoginContentControl.Content is RegisterUserPage))
            {
                // The phone is written on every call, even when null, unlike the login pages,
                // which keep the old value for blank input.
                if (_newDeviceVerifyPage == null)
                    _newDeviceVerifyPage = new NewDeviceVerifyPage(this);
                ((NewDeviceVerifyViewModel)_newDeviceVerifyPage.DataContext).Phone = phone;
                // Set before Content changes so TopObject records the page shown when this method
                // was called.
                _newDeviceVerifyPage.TopObject = LoginContentControl.Content;
                LoginContentControl.Content = _newDeviceVerifyPage;
            }
        }

        /// <summary>
        /// 跳转到首页
        /// </summary>
        public void TransferMainPage()
        {
            // A new MainWindow is created on each call; nothing here reuses an earlier one.
            MainWindow mainWindow = new MainWindow();
            // MainWindow is reassigned and the new window shown before this one closes, so under
            // either the OnMainWindowClose or the OnLastWindowClose shutdown mode, closing the
            // login window does not end the application.
            Application.Current.MainWindow = mainWindow;
            mainWindow.Show();
            this.Close();
        }
        #endregion


        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnLoginClose_Click(object sender, RoutedEventArgs e)
        {
            // Close raises the window's Closing event, the same path taken when the window is
            // closed from the system menu.
            this.Close();
        }

    }
}
