/*
 * Order tracking page where a combo box picks one of four business types (codes 1 to 4). Codes 1
 * and 2 show an exchange sub-page and codes 3 and 4 a stock sub-page. Each sub-page is created on
 * first selection and reused afterwards. Search checks that an order keyword is entered, then asks
 * whichever sub-page is currently shown to refresh.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.MyApp.Order;
using RadioButton = System.Windows.Controls.RadioButton;
using Border = System.Windows.Controls.Border;

namespace Valnetia.Pages.MyApp.Order
{
    /// <summary>
    /// OrderTrackerMainPage.xaml 的交互逻辑
    /// </summary>
    public partial class OrderTrackerMainPage : Border
    {

        /// <summary>
        /// Maps each display label to its business type code. The combo box items are these
        /// KeyValuePair entries, which the selection handler casts back.
        /// </summary>
        private Dictionary<string, int> bizTypeList = new Dictionary<string, int>();
        private OrderTraceExchangeBoxPage _orderTraceExchangeBoxPage;
        private OrderTraceStockBoxPage _orderTraceStockBoxPage;
        private bool canDropList = true;

        public OrderTrackerMainPage()
        {
            InitializeComponent();
            this.bizTypeList.Add("收购", 1);
            this.bizTypeList.Add("出售", 2);
            this.bizTypeList.Add("入库", 3);
            this.bizTypeList.Add("出库", 4);
            this.CboBizTypes.ItemsSource = this.bizTypeList;
            // Selects the first entry, code 1, so the combo box starts with a selection.
            this.CboBizTypes.SelectedIndex = 0;
        }

        private void BtnReturn_OnClick(object sender, RoutedEventArgs e)
        {
            UIPage.GoToPage("/Pages/MyApp/MyAppGuidePage.xaml", null);
        }

        private void OrderTrackerMainPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            OrderTrackerMainViewModel orderTrackerViewModel = DataContext as OrderTrackerMainViewModel;
            // Each load clears the keyword and resets the order type to 1.
            orderTrackerViewModel.Keyword = null; 
            orderTrackerViewModel.OrderType = 1;
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            this.RefreshData();
        }

        public void RefreshData()
        {
            OrderTrackerMainViewModel orderTrackerViewModel = DataContext as OrderTrackerMainViewModel;
            var orderType = orderTrackerViewModel.OrderType;
            // A blank keyword stops the search before any sub-page is touched.
            if (string.IsNullOrWhiteSpace(orderTrackerViewModel.Keyword))
            {
                Growl.Error("订单编号不能为空!");
                return;
            }
            // Content is null until a business type has been selected. The comparisons work
            // against the cached instances, so only the visible sub-page refreshes.
            if (this.DataGridContent.Content != null)
            {
                if (this.DataGridContent.Content.Equals(this._orderTraceExchangeBoxPage))
                {
                    this._orderTraceExchangeBoxPage.RefreshData();
                }
                else if (this.DataGridContent.Content.Equals(this._orderTraceStockBoxPage))
                {
                    this._orderTraceStockBoxPage.RefreshData();
                }
            }
        }

        private void CboBizTypes_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (e.AddedItems!=null&&e.AddedItems.Count>0)
            {
                KeyValuePair<string,int> keyValuePair = (KeyValuePair<string, int>) e.AddedItems[0];
                // For example, selecting code 3 or 4 falls to the else branch and shows the stock
                // sub-page.
                if (keyValuePair.Value==1 || keyValuePair.Value==2)
                {
                    if (this._orderTraceExchangeBoxPage == null)
                    {
                        // The sub-page receives this page. It is created once and kept, so
                        // switching back reuses the same instance.
                        this._orderTraceExchangeBoxPage = new OrderTraceExchangeBoxPage(this);
                    }
                    this.DataGridContent.Content = this._orderTraceExchangeBoxPage;
                }
                else
                {
                    if (this._orderTraceStockBoxPage == null)
                    {
                        this._orderTraceStockBoxPage = new OrderTraceStockBoxPage(this);
                    }
                    this.DataGridContent.Content = this._orderTraceStockBoxPage;
                }
            }
        }
    }
}
