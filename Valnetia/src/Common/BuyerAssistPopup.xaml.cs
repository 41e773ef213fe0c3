/*
 * Shows a drop-down of buyers whose entries come from a lookup on the view model's BuyerName, and
 * lets the owner step through it from the keyboard. RefreshData queues the lookup, rebuilds
 * SearchBuyerList through the dispatcher and opens the popup only when entries exist. DownItem and
 * UpItem change the LboxBuyer selection while selectItemSwitch is lowered, so stepping keeps the
 * popup open, whereas the selection handler closes it for other changes; every change is passed on
 * through OnBuyerSelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;
using Valnetia.ViewModels.Common;
using SeldaTro.Support;
using SeldaTro.Model.Entity;
using Valnetia.ViewModels;
using Valnetia.SDK.Future;
using System.Windows.Automation.Peers;
using SeldaTro.Model.Vo;

namespace Valnetia.Pages.Common
{
    /// <summary>
    /// BuyerAssistPopup.xaml 的交互逻辑
    /// </summary>
    public partial class BuyerAssistPopup : Popup
    {
        //选择行改变事件
        public event SelectionChangedEventHandler OnBuyerSelectionChanged;

        //选择行动作开关
        private Boolean selectItemSwitch = true;

        public BuyerAssistPopup()
        {
            InitializeComponent();
        }

        //指下拉列表框的选择改变事件
        private void DropListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With the switch raised, as it is outside DownItem and UpItem, a selection is treated
            // as a final pick and closes the popup.
            if (this.selectItemSwitch)
            {
                this.IsOpen = false;
            }
            // Subscribers receive the original sender and arguments whether or not the popup
            // closed, so keyboard steps reach them too.
            if (OnBuyerSelectionChanged != null)
            {
                OnBuyerSelectionChanged(sender, e);
            }
        }

        //指刷新查询数据
        public void RefreshData()
        {
            // DataContext must be a BuyerAssistPopupViewModel; otherwise viewModel is null and the
            // next line throws.
            BuyerAssistPopupViewModel viewModel = this.DataContext as BuyerAssistPopupViewModel;
            String name = viewModel.BuyerName;

            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<BuyerVo>> bizVo = GBiz.BuyerService.GetDropList(name);
                if (bizVo.Flag)
                {
                    List<BuyerVo> buyerVoList = bizVo.Data;
                    // Invoke waits until the list is rebuilt on the UI thread, so the count read
                    // in the later Invoke already sees the new entries.
                    this.Dispatcher.Invoke(() =>
                    {
                        // Clearing first replaces the old entries, so a null or empty result
                        // leaves the list empty.
                        viewModel.SearchBuyerList.Clear();
                        if (buyerVoList != null)
                        {
                            foreach (BuyerVo buyerVo in buyerVoList)
                            {
                                BuyerViewModel tempBuyerViewModel = new BuyerViewModel
                                {
                                    Id = buyerVo.Id,
                                    Name = buyerVo.Name,
                                    Phone = buyerVo.Phone
                                };
                                viewModel.SearchBuyerList.Add(tempBuyerViewModel);
                            }
                        }
                    });
                }
                // Also runs when Flag is false; the list then keeps its earlier entries and their
                // count decides visibility.
                this.Dispatcher.Invoke(() =>
                {
                    this.IsOpen = viewModel.SearchBuyerList.Count > 0;
                });
            });
        }

        //指向下遍历项目列表
        public void DownItem()
        {
            // SelectedIndex is -1 with no selection, so the first step lands on item 0.
            int selectIndex = LboxBuyer.SelectedIndex;
            selectIndex++;
            // Clamps at the last item: with 3 items at index 2 the step gives 3, reset to 2; with
            // no items it gives -1, clearing the selection.
            if (selectIndex >= LboxBuyer.Items.Count)
            {
                selectIndex = LboxBuyer.Items.Count - 1;
            }
            // The switch stays lowered only for the assignment, so a selection change raised
            // during it leaves the popup open.
            this.selectItemSwitch = false;
            LboxBuyer.SelectedIndex = selectIndex;
            this.selectItemSwitch = true;
            // SelectedItem is null when the index is -1, so nothing is scrolled.
            if (LboxBuyer.SelectedItem != null)
            {
                LboxBuyer.ScrollIntoView(LboxBuyer.SelectedItem);
            }
        }

        //指向上遍历项目列表
        public void UpItem()
        {
            int selectIndex = LboxBuyer.SelectedIndex;
            // With no selection, stepping up does nothing.
            if (selectIndex < 0)
            {
                return;
            }
            selectIndex--;
            // Holds at the top: from index 0 the step gives -1, reset to 0.
            if (selectIndex < 0)
            {
                selectIndex = 0;
            }
            this.selectItemSwitch = false;
            LboxBuyer.SelectedIndex = selectIndex;
            this.selectItemSwitch = true;
            if (LboxBuyer.SelectedItem != null)
            {
                LboxBuyer.ScrollIntoView(LboxBuyer.SelectedItem);
            }
        }

        //指关闭
        public void Close()
        {
            this.IsOpen = false;
        }
    }
}
