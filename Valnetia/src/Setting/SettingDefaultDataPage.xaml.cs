/*
 * Lets the user pick default product, unit price, pay account, payee account and shipper values,
 * and saves them through the data config service. RefreshData runs on Loaded and queues three
 * lookups (products, shippers, accounts) in parallel. A fourth work item then loads the saved
 * defaults and waits for the three lookup results before it assigns the selected ids. Every work
 * item touches the view model only through Dispatcher.Invoke, and the page expects its DataContext
 * to be a SettingDefaultDataViewModel.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Setting;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// 默认数据设置页面
    /// </summary>
    public partial class SettingDefaultDataPage : Border
    {
        #region 对话框定义


        /// <summary>
        /// 板块说明对话框
        /// </summary>
        private SettingDefaultDataDescDialog _settingDefaultDataDescDialog;
        #endregion

        public SettingDefaultDataPage()
        {
            InitializeComponent();
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // The as cast yields null when DataContext is some other type, and the next line then
            // throws, so the view model must be set before Save is clicked.
            SettingDefaultDataViewModel viewModel = this.DataContext as SettingDefaultDataViewModel;
            // The five ids are copied to locals on the UI thread, so the worker item never reads
            // the view model.
            string defaultProductId = viewModel.DefaultProductConfigId;
            string defaultUnitPriceId = viewModel.DefaultUnitPriceConfigId;
            string defaultPayAccountId = viewModel.DefaultPayConfigId;
            string defaultPayeeAccountId = viewModel.DefaultPayeeConfigId;
            string defaultShipperId = viewModel.DefaultShipperConfigId;
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(new Valnetia.SDK.Future.Action(() =>
            {
                // Arguments go in the order product, unit price, payee, pay, shipper; payee comes
                // before pay here, unlike the order of the locals above.
                BizVo resultVo = GBiz.DataConfigService.SaveDefaultData(defaultProductId, defaultUnitPriceId, defaultPayeeAccountId, defaultPayAccountId, defaultShipperId);

                Dispatcher.Invoke(new System.Action(() =>
                {
                    // The indicator is hidden before the Flag check, so it goes away on both the
                    // failure path and the success path.
                    BusyIndicator.Hide();
                }));

                if (resultVo.Flag == false)
                {
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        UIHelper.HandleRemoteResult(resultVo);
                    }));
                    return;
                }

                Dispatcher.Invoke(new System.Action(() =>
                {
                    Growl.Success("保存成功");
                }));
            }));
        }



        private void SettingDefaultDataPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Each load of the page rebuilds all the lists and reloads the saved defaults.
            RefreshData();
        }

        private void BinDesc_OnClick(object sender, RoutedEventArgs e)
        {
            // The dialog is built once and reused on later clicks, so it keeps whatever state it
            // had when it was last hidden.
            if (_settingDefaultDataDescDialog == null)
            {
                _settingDefaultDataDescDialog = new SettingDefaultDataDescDialog();
            }
            DialogHost.Show(_settingDefaultDataDescDialog);
        }

        public void RefreshData()
        {
            SettingDefaultDataViewModel viewModel = this.DataContext as SettingDefaultDataViewModel;
            // Each of the three lookups returns its BizVo as the work item result, so the final
            // item can collect it with GetResult.
            IWorkItemResult productWir = FutureUtils.QueueWorkItem(new WorkItemCallback(state =>
            {
                BizVo<List<SeldaTro.Model.Vo.ProductVo>> bizVo = GBiz.ProductService.GetSimpleListWithConfig(null, 1);
                if (bizVo.Flag == true)
                {
                    List<SeldaTro.Model.Vo.ProductVo> productVoList = bizVo.Data;
                    this.Dispatcher.Invoke(new System.Action(() =>
                    {
                        // The list is cleared and refilled on every refresh, always with the
                        // DEFAULT_LAST_DATA entry first, so repeated loads don't duplicate items;
                        // if the lookup fails, the list is left as it was.
                        viewModel.DefaultProductConfigList.Clear();
                        viewModel.DefaultProductConfigList.Add(new DataValueViewModel("上一次手动选择的方式", "DEFAULT_LAST_DATA"));
                        if (productVoList != null && productVoList.Count > 0)
                        {
                            foreach (ProductVo productVo in productVoList)
                            {
                                viewModel.DefaultProductConfigList.Add(new DataValueViewModel(productVo.Name, productVo.Id));
                            }
                        }
                    }));
                }

                // Dispatcher.Invoke above waits for the UI thread, so the list is already filled
                // by the time this result reaches GetResult.
                return bizVo;
            }));

            IWorkItemResult shipperWir = FutureUtils.QueueWorkItem(new WorkItemCallback(state =>
            {
                // This follows the same pattern as the product lookup, for shippers.
                BizVo<List<SeldaTro.Model.Vo.ShipperVo>> bizVo = GBiz.ShipperService.GetSimpleList(1);
                if (bizVo.Flag == true)
                {
                    List<SeldaTro.Model.Vo.ShipperVo> shipperVoList = bizVo.Data;
                    this.Dispatcher.Invoke(new System.Action(() =>
                    {
                        viewModel.DefaultShipperConfigList.Clear();
                        viewModel.DefaultShipperConfigList.Add(new DataValueViewModel("上一次手动选择的方式", "DEFAULT_LAST_DATA"));
                        if (shipperVoList != null && shipperVoList.Count > 0)
                        {
                            foreach (ShipperVo shipperVo in shipperVoList)
                            {
                                viewModel.DefaultShipperConfigList.Add(new DataValueViewModel(shipperVo.Name, shipperVo.Id));
                            }
                        }
                    }));
                }

                return bizVo;
            }));

            IWorkItemResult accountWir = FutureUtils.QueueWorkItem(new WorkItemCallback(state =>
            {
                BizVo<List<SeldaTro.Model.Vo.AccountVo>> bizVo = GBiz.AccountService.GetSimpleList(1);
                if (bizVo.Flag == true)
                {
                    List<SeldaTro.Model.Vo.AccountVo> accountVoList = bizVo.Data;
                    this.Dispatcher.Invoke(new System.Action(() =>
                    {
                        // One account lookup feeds both the pay list and the payee list, so both
                        // get the same entries in the same order, each after its own
                        // DEFAULT_LAST_DATA entry.
                        viewModel.DefaultPayeeConfigList.Clear();
                        viewModel.DefaultPayConfigList.Clear();
                        viewModel.DefaultPayConfigList.Add(new DataValueViewModel("上一次手动选择的方式", "DEFAULT_LAST_DATA"));
                        viewModel.DefaultPayeeConfigList.Add(new DataValueViewModel("上一次手动选择的方式", "DEFAULT_LAST_DATA"));
                        if (accountVoList != null && accountVoList.Count > 0)
                        {
                            foreach (AccountVo accountVo in accountVoList)
                            {
                                viewModel.DefaultPayConfigList.Add(new DataValueViewModel(accountVo.Name, accountVo.Id));
                                viewModel.DefaultPayeeConfigList.Add(new DataValueViewModel(accountVo.Name, accountVo.Id));
                            }
                        }
                    }));
                }

                return bizVo;
            }));

            // The busy indicator covers only the final work item, which itself waits for the other
            // three.
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(new Valnetia.SDK.Future.Action(() =>
            {
                BizVo<DataConfigDefaultDataVo> bizVo = GBiz.DataConfigService.GetDefaultData();
                // GetResult blocks this worker until each lookup finishes, so the ids assigned
                // further down land on lists that are already filled when their lookups succeeded.
                BizVo<List<SeldaTro.Model.Vo.ProductVo>> productBizVo = productWir.GetResult() as BizVo<List<SeldaTro.Model.Vo.ProductVo>>;
                BizVo<List<SeldaTro.Model.Vo.ShipperVo>> shipperBizVo = shipperWir.GetResult() as BizVo<List<SeldaTro.Model.Vo.ShipperVo>>;
                BizVo<List<SeldaTro.Model.Vo.AccountVo>> accountBizVo = accountWir.GetResult() as BizVo<List<SeldaTro.Model.Vo.AccountVo>>;

                Dispatcher.Invoke(new System.Action(() =>
                {
                    BusyIndicator.Hide();
                }));

                // Each failed result is reported on its own and none of them stops the method; the
                // defaults are still applied below whenever Data is not null.
                if (bizVo.Flag == false)
                {
                    Dispatcher.Invoke(new System.Func<bool>(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    }));
                }
                if (productBizVo.Flag == false)
                {
                    Dispatcher.Invoke(new System.Func<bool>(() =>
                    {
                        return UIHelper.HandleRemoteResult(productBizVo);
                    }));
                }
                if (shipperBizVo.Flag == false)
                {
                    Dispatcher.Invoke(new System.Func<bool>(() =>
                    {
                        return UIHelper.HandleRemoteResult(shipperBizVo);
                    }));
                }
                if (accountBizVo.Flag == false)
                {
                    Dispatcher.Invoke(new System.Func<bool>(() =>
                    {
                        return UIHelper.HandleRemoteResult(accountBizVo);
                    }));
                }


                DataConfigDefaultDataVo defaultDataVo = bizVo.Data;
                if (defaultDataVo != null)
                {
                    this.Dispatcher.Invoke(new System.Action(() =>
                    {
                        viewModel.DefaultProductConfigId = defaultDataVo.DefaultProductId;
                        viewModel.DefaultShipperConfigId = defaultDataVo.DefaultShipperId;
                        viewModel.DefaultPayeeConfigId = defaultDataVo.DefaultPayeeAccountId;
                        viewModel.DefaultPayConfigId = defaultDataVo.DefaultPayAccountId;

                        // No lookup sits behind the unit price list: it always holds just the two
                        // fixed options, DEFAULT_LAST_DATA and DEFAULT_NONE_DATA. It is rebuilt
                        // only when saved defaults were returned, and it is rebuilt before its id
                        // is set.
                        viewModel.DefaultUnitPriceConfigList.Clear();
                        viewModel.DefaultUnitPriceConfigList.Add(new DataValueViewModel("上一次手动选择的方式", "DEFAULT_LAST_DATA"));
                        viewModel.DefaultUnitPriceConfigList.Add(new DataValueViewModel("不设置", "DEFAULT_NONE_DATA"));
                        viewModel.DefaultUnitPriceConfigId = defaultDataVo.DefaultUnitPriceId;
                    }));
                }

            }));
        }

    }
}
