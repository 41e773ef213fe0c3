/*
 * Serves one form for adding and for editing a buyer: PrepareAddBuyer or PrepareEditBuyer must run
 * first to reset the BuyerDetailViewModel in DataContext and set ActionMode, the edit path also
 * loading the stored buyer in the background. Saving validates the fields, sends a BuyerVo to the
 * matching buyer service call off the UI thread, and on success closes MainDialogHost and
 * refreshes the owning page.
 */
using System.Threading.Tasks;
using System.Windows;
using SeldaTro.Model.Entity;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.Manage.Buyer;

namespace Valnetia.Pages.Manage.Buyer
{
    public partial class BuyerDetailDialog
    {
        private readonly BuyerMainPage buyerMainPage;
        /// <summary>
        /// Guards against double submission; set when a save starts and cleared on validation
        /// failure, on add failure, after any edit reply, and when the dialog loads again.
        /// </summary>
        private bool saving = false;
        public BuyerDetailDialog(BuyerMainPage buyerMainPage)
        {
            InitializeComponent();
            this.buyerMainPage = buyerMainPage;
        }


        private void BuyerDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // A successful add leaves saving set, so clearing it here lets the next opening of the
            // dialog save again.
            saving = false;
            TxtName.Focus();
        }

        public void PrepareAddBuyer()
        {
            TblTitle.Text = "新增买货方";
            BuyerDetailViewModel beBuyed = DataContext as BuyerDetailViewModel;
            beBuyed.Reset();
            beBuyed.ActionMode = 0;
        }

        public void PrepareEditBuyer(string id)
        {
            TblTitle.Text = "编辑买货方";
            BuyerDetailViewModel beBuyed = DataContext as BuyerDetailViewModel;
            beBuyed.Reset();
            beBuyed.ActionMode = 1;
            Task<BizVo<BuyerVo>> shipperDetailTask = Task.Run(() => GBiz.BuyerService.GetBuyerDetail(id));
            BusyIndicator.Show();
            // Runs on the caller's synchronization context, so the caller must be on the UI thread
            // for these view-model writes and indicator calls.
            shipperDetailTask.ContinueWith((task) =>
                {
                    BusyIndicator.Hide();
                    if (task.IsCompleted)
                    {
                        BizVo<BuyerVo> result = shipperDetailTask.Result;
                        if (!result.Flag)
                        {
                            UIHelper.HandleRemoteResult(result);
                            return;
                        }
                        // Only Id, Name, Phone and Description are copied; Id is kept so a later
                        // EditBuyer call targets the same record.
                        BuyerVo BuyerVo = result.Data;
                        beBuyed.Id = BuyerVo.Id;
                        beBuyed.Name = BuyerVo.Name;
                        beBuyed.Phone = BuyerVo.Phone;
                        beBuyed.Description = BuyerVo.Description;
                    }
                },TaskScheduler.FromCurrentSynchronizationContext());
        }
        private void BtnSaveBuyer_Click(object sender, RoutedEventArgs e)
        {
            if (saving)
            {
                return;
            }
            saving = true;
            BuyerDetailViewModel buyerDetailViewModel = DataContext as BuyerDetailViewModel;
            // Values are copied into a new BuyerVo on the UI thread so the worker task reads this
            // snapshot rather than the bound view model.
            BuyerVo buyerVo = new BuyerVo();
            buyerVo.Id = buyerDetailViewModel.Id;
            buyerVo.Name = buyerDetailViewModel.Name;
            buyerVo.Description = buyerDetailViewModel.Description;
            buyerVo.Phone = buyerDetailViewModel.Phone;
            // Checks run in order empty name, empty phone, phone format; each failure shows an
            // error and clears saving so the user can correct and retry.
            if (string.IsNullOrWhiteSpace(buyerVo.Name))
            {
                Growl.Error("姓名不能为空");
                saving = false;
                return;
            }
            if (string.IsNullOrWhiteSpace(buyerVo.Phone))
            {
                Growl.Error("电话不能为空");
                saving = false;
                return;
            }
            if (!CheckUtils.CheckPhone(buyerVo.Phone))
            {
                Growl.Error("联系电话格式不正确");
                saving = false;
                return;
            }
            BusyIndicator.Show();
            // ActionMode 0 was set by PrepareAddBuyer; any other value, such as 1 from
            // PrepareEditBuyer, is saved as an edit.
            if (buyerDetailViewModel.ActionMode == 0)
            {
                Task.Run(() => GBiz.BuyerService.AddBuyer(buyerVo))
                    .ContinueWith((task) =>
                    {
                        BusyIndicator.Hide();
                        if (task.IsCompleted)
                        {
                            BizVo result = task.Result;
                            if (!result.Flag)
                            {
                                UIHelper.HandleRemoteResult(result);
                                // Only failure clears saving here; on success the dialog closes
                                // with the flag still set until the next Loaded.
                                saving = false;
                                return;
                            }
                            DialogHost.Hide("MainDialogHost");
                            Growl.Success("新增成功");
                            buyerMainPage.RefreshData();
                        }
                    },TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                Task.Run(() => GBiz.BuyerService.EditBuyer(buyerVo))
                    .ContinueWith((task) =>
                    {
                        BusyIndicator.Hide();
                        // Unlike the add path, the edit path clears saving on every reply, before
                        // the result is checked.
                        saving = false;
                        if (task.IsCompleted)
                        {
                            BizVo result = task.Result;
                            if (!result.Flag)
                            {
                                UIHelper.HandleRemoteResult(result);
                                return;
                            }
                            DialogHost.Hide("MainDialogHost");
                            Growl.Success("修改成功");
                            buyerMainPage.RefreshData();
                        }
                    },TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
