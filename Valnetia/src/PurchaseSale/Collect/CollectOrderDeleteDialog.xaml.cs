/*
 * Deletes a collect order, or one item of it, in a queued work item and reports the outcome on the
 * dialog's thread. LoadOrder must run first, since it puts the ids into the DataContext view model
 * that the delete handler reads. A blank item id selects whole-order removal. A failed result is
 * passed to UIHelper and leaves the dialog open. A successful one shows a toast, refreshes the
 * owner when it is one of five known page or dialog types, and hides the main dialog host.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Support;
using Valnetia.Pages.Manage.Account;
using Valnetia.Pages.PurchaseSale.Remain;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.PurchaseSale.Collect;

#endregion

namespace Valnetia.Pages.PurchaseSale.Collect
{
    /// <summary>
    /// CollectOrderDeleteDialog
    /// </summary>
    public partial class CollectOrderDeleteDialog : Border
    {
        /// <summary>
        /// Called on the dialog's thread with order id, item id and whether removal succeeded; it
        /// may stay null, so each call is guarded.
        /// </summary>
        public Action<string, string, bool> OnPostDeleteAction;
        /// <summary>
        /// Owner given at construction; only its runtime type decides which RefreshData runs after
        /// a successful delete, and other types get no refresh.
        /// </summary>
        private readonly object own;
        
        public CollectOrderDeleteDialog(object own)
        {
            this.own = own;
            this.InitializeComponent();
        }

        /// <summary>
        /// Stores the ids that BtnDelete_Click reads later, so call it before the user can press
        /// delete; a null or whitespace orderItemId means the whole order is removed.
        /// </summary>
        public void LoadOrder(string orderId, string orderItemId)
        {
            var viewModel = DataContext as CollectOrderDeleteViewModel;
            viewModel.OrderId = orderId;
            viewModel.OrderItemId = orderItemId;
        }

        private void BtnDelete_Click(Object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as CollectOrderDeleteViewModel;
            FutureUtils.QueueWorkItem(new Valnetia.SDK.Future.Action(
                () =>
                {
                    SeldaTro.Model.Vo.BizVo vo = null;
                    // For example, OrderItemId "" or " " calls RemoveCollectOrder(orderId), while
                    // "A1" calls RemoveCollectOrderItem(orderId, "A1").
                    if (string.IsNullOrWhiteSpace(viewModel.OrderItemId))
                    {
                        vo =
                            GBiz.ExchangeCollectOrderService.RemoveCollectOrder(viewModel.OrderId);
                    }
                    else
                    {
                        vo = GBiz.ExchangeCollectOrderService.RemoveCollectOrderItem(viewModel.OrderId, viewModel.OrderItemId);
                    }
                    // Flag false marks a failed removal; the host is not hidden on this path, so
                    // the user can retry or close.
                    if (!vo.Flag)
                    {
                        // Invoke runs the UI work on the dialog's dispatcher and blocks the work
                        // item until it finishes.
                        Dispatcher.Invoke(new System.Action(
                            () =>
                            {
                                UIHelper.HandleRemoteResult(vo);
                                if (OnPostDeleteAction != null)
                                {
                                    OnPostDeleteAction(viewModel.OrderId, viewModel.OrderItemId,false);
                                }
                            }));
                    }
                    else
                    {
                        Dispatcher.Invoke(new System.Action(
                            () =>
                            {
                                Growl.Success("删除成功");
                                if (OnPostDeleteAction != null)
                                {
                                    OnPostDeleteAction(viewModel.OrderId, viewModel.OrderItemId, true);
                                }

                                // 查询界面更新
                                var page = own as CollectOrderMainPage;
                                // Casts are tried in order and the first match refreshes; an owner
                                // matching none is simply skipped.
                                if (page != null)
                                {
                                    page.RefreshData();
                                }
                                else
                                {
                                    var p1 = own as RemainShipperExOrderDialog;
                                    if (p1 != null)
                                    {
                                        p1.RefreshData();
                                    }
                                    else
                                    {
                                        var p2 = own as RemainProductExOrderDialog;
                                        if (p2 != null)
                                        {
                                            p2.RefreshData();
                                        }
                                        else
                                        {
                                            var p3 = own as RemainOrderPage;
                                            if (p3 != null)
                                            {
                                                p3.RefreshData();
                                            }
                                            else
                                            {
                                                var p4 = own as AccountOrderRecordDialog;
                                                if (p4 != null)
                                                {
                                                    p4.RefreshData();
                                                }
                                            }
                                        }
                                    }
                                }

                                // Hidden only after the callback and refresh, so both run while
                                // the dialog is still shown.
                                DialogHost.Hide("MainDialogHost");
                            }));
                    }
                }), WorkItemPriority.Normal);

        }

        private void BtnClose_OnClick(Object sender, RoutedEventArgs e)
        {
            // Closes without deleting and without invoking OnPostDeleteAction.
            DialogHost.Hide("MainDialogHost");
        }
    }
}
