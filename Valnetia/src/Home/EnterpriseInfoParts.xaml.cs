/*
 * Shows the company name, contact, phone and address from the login session, with fixed labels in
 * front of the last three, refreshed on each Loaded event or whenever RefreshData is called.
 */
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Support;

namespace Valnetia.Pages.Home
{
    /// <summary>
    /// EnterpriseInfoParts.xaml 的交互逻辑：首页的企业信息
    /// </summary>
    public partial class EnterpriseInfoParts : Border
    {
        public EnterpriseInfoParts()
        {
            InitializeComponent();
        }

        private void EnterpriseInfoParts_OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// 刷新企业信息（取登录会话中的企业）
        /// </summary>
        public void RefreshData()
        {
            // Values are read at call time, so a changed session shows only after another
            // RefreshData.
            TxtBlkCompanyName.Text = LocalSession.CompanyName;
            TxtBlkContact.Text = "联系人：" + LocalSession.CompanyContact;
            TxtBlkPhone.Text = "电话：" + LocalSession.CompanyPhone;
            TxtBlkAddress.Text = "地址：" + LocalSession.CompanyDetailAddress;
        }
    }
}
