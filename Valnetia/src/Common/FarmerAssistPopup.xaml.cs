/*
 * Shows a drop-down of farmers found by the view model's FarmerName and lets the owner move
 * through it from the keyboard. RefreshData queues a lookup, rebuilds SearchFarmerList on the UI
 * thread through the dispatcher, and opens the popup only when at least one entry remains.
 * DownItem and UpItem set the LboxFarmer selection while selectItemSwitch is false, so stepping
 * does not close the popup, while the selection handler closes it for other changes; each change
 * is forwarded through OnFarmerSelectionChanged.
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
    /// FarmerAssistPopup.xaml 的交互逻辑
    /// </summary>
    public partial class FarmerAssistPopup : Popup
    {
        //选择行改变事件
        public event SelectionChangedEventHandler OnFarmerSelectionChanged;

        //选择行动作开关
        private Boolean selectItemSwitch = true;

        public FarmerAssistPopup()
        {
            InitializeComponent();
        }

        //指下拉列表框的选择改变事件
        private void DropListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The switch is true except inside DownItem and UpItem, so only a selection made
            // outside those steps closes the popup.
            if (this.selectItemSwitch)
            {
                this.IsOpen = false;
            }
            // Forwarding happens whether or not the popup closed, so listeners also see each
            // keyboard step.
            if (OnFarmerSelectionChanged != null)
            {
                OnFarmerSelectionChanged(sender, e);
            }
        }

        //指刷新查询数据
        public void RefreshData()
        {
            // Requires a FarmerAssistPopupViewModel as DataContext; any other value makes
            // viewModel null and the next line throws.
            FarmerAssistPopupViewModel viewModel = this.DataContext as FarmerAssistPopupViewModel;
            String name = viewModel.FarmerName;

            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<FarmerVo>> bizVo = GBiz.FarmerService.GetDropList(name);
                if (bizVo.Flag)
                {
                    List<FarmerVo> farmerVoList = bizVo.Data;
                    // Invoke blocks until the rebuild finishes on the UI thread, which guarantees
                    // the visibility check below counts the new entries.
                    this.Dispatcher.Invoke(() =>
                    {
                        // The list is replaced, not appended to; a null Data leaves it empty.
                        viewModel.SearchFarmerList.Clear();
                        if (farmerVoList != null)
                        {
                            foreach (FarmerVo farmerVo in farmerVoList)
                            {
                                FarmerViewModel tempFarmerViewModel = new FarmerViewModel
                                {
                                    Id = farmerVo.Id,
                                    Name = farmerVo.Name,
                                    Phone = farmerVo.Phone
                                };
                                viewModel.SearchFarmerList.Add(tempFarmerViewModel);
                            }
                        }
                    });
                }
                // Runs whether or not the lookup succeeded; on failure the previous entries stay
                // and their count sets IsOpen.
                this.Dispatcher.Invoke(() =>
                {
                    // For example, 2 farmers open the popup and 0 close it.
                    this.IsOpen = viewModel.SearchFarmerList.Count > 0;
                });
            });
        }

        //指向下遍历项目列表
        public void DownItem()
        {
            // Starts from -1 when nothing is selected, so stepping down selects item 0.
            int selectIndex = LboxFarmer.SelectedIndex;
            selectIndex++;
            // Stops at the last item: 5 items at index 4 step to 5, reset to 4; an empty list
            // yields -1 and clears the selection.
            if (selectIndex >= LboxFarmer.Items.Count)
            {
                selectIndex = LboxFarmer.Items.Count - 1;
            }
            // Lowering the switch around the assignment keeps a selection change raised by it from
            // closing the popup.
            this.selectItemSwitch = false;
            LboxFarmer.SelectedIndex = selectIndex;
            this.selectItemSwitch = true;
            // No item is selected at index -1, so scrolling is skipped.
            if (LboxFarmer.SelectedItem != null)
            {
                LboxFarmer.ScrollIntoView(LboxFarmer.SelectedItem);
            }
        }

        //指向上遍历项目列表
        public void UpItem()
        {
            int selectIndex = LboxFarmer.SelectedIndex;
            // Stepping up without a selection leaves it unselected.
            if (selectIndex < 0)
            {
                return;
            }
            selectIndex--;
            // Index 0 steps to -1 and is held at 0.
            if (selectIndex < 0)
            {
                selectIndex = 0;
            }
            this.selectItemSwitch = false;
            LboxFarmer.SelectedIndex = selectIndex;
            this.selectItemSwitch = true;
            if (LboxFarmer.SelectedItem != null)
            {
                LboxFarmer.ScrollIntoView(LboxFarmer.SelectedItem);
            }
        }

        //指关闭
        public void Close()
        {
            this.IsOpen = false;
        }
    }
}
