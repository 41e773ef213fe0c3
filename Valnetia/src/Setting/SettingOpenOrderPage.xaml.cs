/*
 * A settings page with two on/off options, "remain" and "customer", each shown as a pair of
 * display and undisplay radio buttons. RefreshData fetches both values from
 * GBiz.PurchaserConfigService in work items queued through FutureUtils.QueueWorkItem, then sets
 * the button pairs through Dispatcher.Invoke. A click sets the partner button to the opposite
 * state and saves that option as "ON" or "OFF" the same way. Any failed result is passed to
 * UIHelper.HandleRemoteResult on the dispatcher.
 */
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// SettingOpenOrderPage.xaml 的交互逻辑
    /// </summary>
    public partial class SettingOpenOrderPage : Border
    {

        public SettingOpenOrderPage()
        {
            InitializeComponent();

        }

        private void SaveRemainConfig()
        {
            // The choice is read before queuing so that the queued delegate never touches the
            // control; a null IsChecked counts as "OFF".
            string displayMark = null;
            if (RioBtnDisplayRemain.IsChecked != null && RioBtnDisplayRemain.IsChecked.Value)
            {
                displayMark = "ON";
            }
            else
            {
                displayMark = "OFF";
            }
            FutureUtils.QueueWorkItem(delegate
            {
                var result = GBiz.PurchaserConfigService.SaveOrderSettingRemain(displayMark);
                if (!result.Flag)
                {

                    // Only failures are reported, and the buttons are not reverted, so a failed
                    // save leaves the clicked state on screen.
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(result));
                }
            });
        }
        private void SaveCustomerConfig()
        {
            string switchValue = null;
            // Same null-as-"OFF" rule as the remain option.
            if (RioBtnDisplayCustomer.IsChecked != null && RioBtnDisplayCustomer.IsChecked.Value)
            {
                switchValue = "ON";
            }
            else
            {
                switchValue = "OFF";
            }
            FutureUtils.QueueWorkItem(delegate
            {
                var result = GBiz.PurchaserConfigService.SaveOrderSettingCustomer(switchValue);
                if (!result.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(result));
                }
            });
        }

        private void SettingOpenOrderPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Each load fetches both values again, so the buttons show the service's values rather
            // than any earlier click.
            RefreshData();
        }

        public void RefreshData()
        {
            FutureUtils.QueueWorkItem(delegate
            {
                // The two options use separate work items, so a failure in one returns early
                // without skipping the other.
                var remoteResult = GBiz.PurchaserConfigService.GetOrderSettingRemain();
                if (!remoteResult.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(remoteResult));
                    return;
                }
                this.Dispatcher.Invoke(() =>
                {
                    // Any value other than exactly "ON", including null, selects the undisplay
                    // button.
                    if (remoteResult.Data == "ON")
                    {
                        RioBtnUnDisplayRemain.IsChecked = false;
                        RioBtnDisplayRemain.IsChecked = true;
                    }
                    else
                    {
                        RioBtnUnDisplayRemain.IsChecked = true;
                        RioBtnDisplayRemain.IsChecked = false;
                    }
                });
            });
            FutureUtils.QueueWorkItem(delegate
            {
                var remoteResult = GBiz.PurchaserConfigService.GetOrderSettingCustomer();
                if (!remoteResult.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(remoteResult));
                    return;
                }
                this.Dispatcher.Invoke(() =>
                {
                    if (remoteResult.Data == "ON")
                    {
                        RioBtnUnDisplayCustomer.IsChecked = false;
                        RioBtnDisplayCustomer.IsChecked = true;
                    }
                    else
                    {
                        RioBtnUnDisplayCustomer.IsChecked = true;
                        RioBtnDisplayCustomer.IsChecked = false;
                    }
                });
            });
        }

        private void RioBtnDisplay_Click(object sender, RoutedEventArgs e)
        {
            // The partner gets the negation of the clicked button: a checked Display sets
            // UnDisplay false, and a null IsChecked gives null.
            RioBtnUnDisplayRemain.IsChecked = !RioBtnDisplayRemain.IsChecked;
            SaveRemainConfig();
        }

        private void RioBtnUnDisplay_Click(object sender, RoutedEventArgs e)
        {
            // After this, the Display button holds the choice that SaveRemainConfig reads. For
            // example, an UnDisplay set to true makes Display false, which saves "OFF".
            RioBtnDisplayRemain.IsChecked = !RioBtnUnDisplayRemain.IsChecked;
            SaveRemainConfig();
        }

        private void RioBtnCustomerDisplay_Click(object sender, RoutedEventArgs e)
        {
            // Same pairing as the remain buttons, saved through SaveCustomerConfig.
            RioBtnUnDisplayCustomer.IsChecked = !RioBtnDisplayCustomer.IsChecked;
            SaveCustomerConfig();
        }

        private void RioBtnCustomerUnDisplay_Click(object sender, RoutedEventArgs e)
        {
            RioBtnDisplayCustomer.IsChecked = !RioBtnUnDisplayCustomer.IsChecked;
            SaveCustomerConfig();
        }

    }
}
