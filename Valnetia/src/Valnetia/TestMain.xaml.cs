/*
 * A test window whose load handler fills the DgdUsers grid with fifteen default-constructed
 * TestItemViewModel rows.
 */
using System.Collections.Generic;
using System.Windows;
using Valnetia.ViewModels;

namespace Valnetia
{
    /// <summary>
    /// 临时做测试的主窗体
    /// </summary>
    public partial class TestMain
    {
        public TestMain()
        {
            // Builds the XAML tree, which creates DgdUsers before TestMain_OnLoaded can use it.
            InitializeComponent();
        }

        /// <summary>
        /// 页面加载时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TestMain_OnLoaded(object sender, RoutedEventArgs e)
        {
            // A plain List gives no change notifications, so the grid shows only the fifteen items
            // present when ItemsSource is assigned; items added later would need the list replaced
            // or the view refreshed.
            List<TestItemViewModel> users = new List<TestItemViewModel>();
            users.Add(new TestItemViewModel());
            users.Add(new TestItemViewModel());
            users.Add(new TestItemViewModel());
            users.Add(new TestItemViewModel());
            users.Add(new TestItemViewModel());
            users.Add(new TestItemViewModel());
            users.Add(new TestItemViewModel());
            users.Add(new TestItemViewModel());
            users.Add(new TestItemViewModel());
            users.Add(new TestItemViewModel());
            users.Add(new TestItemViewModel());
            users.Add(new TestItemViewModel());
            users.Add(new TestItemViewModel());
            users.Add(new TestItemViewModel());
            users.Add(new TestItemViewModel());
            DgdUsers.ItemsSource = users;
        }

        private void BtnPrint_OnClick(object sender, RoutedEventArgs e)
        {
        }
    }
}
