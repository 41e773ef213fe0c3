/*
 * A WPF page that lists accounts from the remote account service one page at a time and opens
 * dialogs to add, edit, delete, reprice and inspect them. RefreshData resets to page 1, replaces
 * the view model's AccountCollection and scrolls the grid to the top. Reaching the bottom of the
 * grid calls RefreshPageData, which fetches the next page and appends it. The scaning and
 * canRefreshPage flags, together with the view model's Keyword, PageIndex and PageSize, are shared
 * between these two loaders. Service calls run on a worker queue, and every collection change is
 * marshalled back through the Dispatcher.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Pages.Manage.Shipper;
using Valnetia.SDK.Future;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Manage.Account;
using Action = System.Action;

namespace Valnetia.Pages.Manage.Account
{
	/// <summary>
	/// Interaction logic for AccountMainPage.xaml
	/// </summary>
	public partial class AccountMainPage : Border, IPage
	{
		/// <summary>
		/// Each dialog field is created on its first use and then reused, so a dialog keeps its
		/// instance across openings and is re-prepared before each Show.
		/// </summary>
		private AccountCheckOneDialog _accountCheckOneDialog;
		/// <summary>
		/// Guards the second check of scaning in RefreshData so that two quick calls cannot both
		/// start a full reload.
		/// </summary>
		private object searchLock = new object();
		private AccountDetailDialog accountDetailDialog;
		private AccountOriginPriceDialog accountOriginPriceDialog;
		private AccountDeleteDialog accountDeleteDialog;
		private AccountTransferPriceDialog accountTransferPriceDialog;
		private AccountOrderRecordDialog accountOrderRecordDialog;
		private ScrollViewer dataGridScrollViewer;
		/// <summary>
		/// True while a full reload is in flight. The worker clears it as soon as the service call
		/// returns.
		/// </summary>
		private bool scaning;
		/// <summary>
		/// Allows scroll-triggered paging. RefreshData sets it back to true, and a page that comes
		/// back empty sets it to false.
		/// </summary>
		private bool canRefreshPage = true;
		public AccountMainPage()
		{
			InitializeComponent();
		}

		private void AccountMainPage_OnLoaded(object sender, RoutedEventArgs e)
		{
		}

		public void OnFragmentNavigation(FragmentNavigationEventArgs e)
		{

		}

		public void OnNavigatedFrom(NavigationEventArgs e)
		{
		}

		public void OnSelfNavigated(NavigationEventArgs e)
		{
		}

		public void OnNavigatedTo(NavigationEventArgs e)
		{
			(this.DataContext as AccountMainViewModel).Keyword = null;
			this.RefreshData();
		}

		public void OnNavigatingFrom(NavigatingCancelEventArgs e)
		{
		}

		private void BtnAddAccount_Click(object sender, RoutedEventArgs e)
		{
			if (!UI.CheckPerms("manage:account"))
			{
				return;
			}
			if (accountDetailDialog == null)
			{
				accountDetailDialog = new AccountDetailDialog(this);
			}
			accountDetailDialog.PrepareAddAccount();
			DialogHost.Show(accountDetailDialog);
		}

		private void BtnChangePrice_Click(object sender, RoutedEventArgs e)
		{
			if (!UI.CheckPerms("manage:account"))
			{
				return;
			}
			if (accountTransferPriceDialog == null)
			{
				accountTransferPriceDialog = new AccountTransferPriceDialog(this);
			}
			accountTransferPriceDialog.PrepareTransferAccount();
			DialogHost.Show(accountTransferPriceDialog);
		}

		private void BtnScanAccount_Click(object sender, RoutedEventArgs e)
		{
			var target = sender as Button;
			// The account is taken from the clicked row's button. This handler does not call
			// CheckPerms, unlike the other action buttons.
			var product = target.DataContext as AccountViewModel;

			if (accountOrderRecordDialog == null)
			{
				accountOrderRecordDialog = new AccountOrderRecordDialog(this);
			}
			accountOrderRecordDialog.PrepareOrderAccount(product.Id);
			DialogHost.Show(accountOrderRecordDialog);
		}

		private void BtnScanOrderLog_Click(object sender, RoutedEventArgs e)
		{
			if (!UI.CheckPerms("manage:account"))
			{
				return;
			}
			var productMainViewModel = this.DataContext as AccountMainViewModel;
			// Stops here when the list is empty, which guarantees that FirstOrDefault below has an
			// element to return.
			if (productMainViewModel.AccountCollection.Count == 0)
			{
				Growl.Error("当前没有任何支付方式");
				return;
			}
			if (accountOrderRecordDialog == null)
			{
				accountOrderRecordDialog = new AccountOrderRecordDialog(this);
			}
			string accountId = null;
			// Prefers the account the view model has selected and falls back to the first loaded
			// account.
			if (!string.IsNullOrWhiteSpace(productMainViewModel.AccountId))
			{
				accountId = productMainViewModel.AccountId;
			}
			else
			{
				accountId = productMainViewModel.AccountCollection.FirstOrDefault().Id;
			}
			accountOrderRecordDialog.PrepareOrderAccount(accountId);
			DialogHost.Show(accountOrderRecordDialog);
		}

		private void BtnChangeOriginPrice_Click(object sender, RoutedEventArgs e)
		{
			if (!UI.CheckPerms("manage:account"))
			{
				return;
			}
			var productMainViewModel = this.DataContext as AccountMainViewModel;
			if (accountOriginPriceDialog == null)
			{
				accountOriginPriceDialog = new AccountOriginPriceDialog(this);
			}
			// Passes a copy of the current list, so later reloads of the collection do not change
			// what the dialog received.
			accountOriginPriceDialog.PrepareEditAccount(productMainViewModel.AccountCollection.ToList(),
				productMainViewModel.AccountId);
			DialogHost.Show(accountOriginPriceDialog);
		}

		private void BtnEditAccount_Click(object sender, RoutedEventArgs e)
		{
			if (!UI.CheckPerms("manage:account"))
			{
				return;
			}
			var target = sender as Button;
			if (accountDetailDialog == null)
			{
				accountDetailDialog = new AccountDetailDialog(this);
			}
			var product = target.DataContext as AccountViewModel;
			accountDetailDialog.PrepareEditAccount(product.Id);
			DialogHost.Show(accountDetailDialog);
		}

		private void BtnDeleteAccount_Click(object sender, RoutedEventArgs e)
		{
			if (!UI.CheckPerms("manage:account"))
			{
				return;
			}
			var productMainViewModel = this.DataContext as AccountMainViewModel;
			// When exactly one account is loaded, the check-one dialog is shown instead of the
			// delete dialog, so the last listed account is not offered for deletion here.
			if (productMainViewModel.AccountCollection.Count == 1)
			{
				if (_accountCheckOneDialog == null)
				{
					_accountCheckOneDialog = new AccountCheckOneDialog();
				}
				DialogHost.Show(_accountCheckOneDialog);
				return;
			}

			var target = sender as Button;
			if (accountDeleteDialog == null)
			{
				accountDeleteDialog = new AccountDeleteDialog(this);
			}
			// The delete dialog binds to the row's AccountViewModel directly rather than to an id.
			accountDeleteDialog.DataContext = target.DataContext;
			DialogHost.Show(accountDeleteDialog);

		}

		public void RefreshData()
		{
			// Checking before the lock returns quickly without blocking. The check is repeated
			// inside the lock because another caller may have set the flag in between.
			if (scaning)
			{
				return;
			}
			lock (searchLock)
			{
				if (scaning)
				{
					return;
				}
				scaning = true;
				var productMainViewModel = this.DataContext as AccountMainViewModel;
				var keyword = productMainViewModel.Keyword;
				// A search always restarts at page 1. Keyword, index and size are copied into
				// locals so the worker uses the values from the moment of the click.
				var pageIndex = productMainViewModel.PageIndex = 1;
				var pageSize = productMainViewModel.PageSize;
				canRefreshPage = true;
				BusyIndicator.Show(null, null);
				FutureUtils.QueueWorkItem(() =>
				{
					var bizVo = GBiz.AccountService.GetAllPage(keyword, pageIndex, pageSize);
					scaning = false;
					// The busy indicator is hidden before the result is checked, so it also
					// disappears when the call fails.
					this.Dispatcher.Invoke(() => { BusyIndicator.Hide(null); });
					if (!bizVo.Flag)
					{
						this.Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(bizVo); });
						return;
					}
					var accountVoList = bizVo.Data;
					this.Dispatcher.Invoke(() =>
					{
						// A full refresh replaces the list rather than appending to it.
						productMainViewModel.AccountCollection.Clear();
						foreach (var accountVo in accountVoList)
						{
							var productViewModel = new AccountViewModel()
							{
								Id = accountVo.Id,
								Name = accountVo.Name,
								OriginPrice = accountVo.OriginPrice,
								RemainPrice = accountVo.RemainPrice,
								Description = accountVo.Description,
								Status = Convert.ToString(accountVo.Enabled),
								AddTime = accountVo.AddTime
							};
							productMainViewModel.AccountCollection.Add(productViewModel);
						}
						// Returns to the top because the whole list has just been replaced.
						GetDataGridScrollViewer().ScrollToTop();
					});
				}, WorkItemPriority.Normal);
			}

		}

		private void BtnSearch_Click(object sender, RoutedEventArgs e)
		{
			this.RefreshData();
		}

		private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			var scroll = e.OriginalSource as ScrollViewer;
			if (e.VerticalChange != 0)
			{
				var verticalOffset = e.VerticalOffset;
				var scrollableHeight = scroll.ScrollableHeight;
				// Paging starts only on a real vertical move that lands exactly at the bottom, and
				// only while canRefreshPage is still true.
				if (verticalOffset == scrollableHeight && canRefreshPage)
				{
					this.RefreshPageData();
				}
			}
		}

		private void RefreshPageData()
		{
			var productMainViewModel = this.DataContext as AccountMainViewModel;
			var keyword = productMainViewModel.Keyword;
			// The index is advanced before the request is made. For example, with 1 pages already
			// loaded, this requests page 2 and leaves PageIndex at 2.
			var pageIndex = productMainViewModel.PageIndex = productMainViewModel.PageIndex + 1;
			var pageSize = productMainViewModel.PageSize;
			FutureUtils.QueueWorkItem(() =>
			{
				var bizVo = GBiz.AccountService.GetAllPage(keyword, pageIndex, pageSize);
				if (!bizVo.Flag)
				{
					this.Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(bizVo); });
					return;
				}
				var accountVoList = bizVo.Data;
				this.Dispatcher.Invoke(() =>
				{
					foreach (var accountVo in accountVoList)
					{
						var productViewModel = new AccountViewModel()
						{
							Id = accountVo.Id,
							Name = accountVo.Name,
							OriginPrice = accountVo.OriginPrice,
							RemainPrice = accountVo.RemainPrice,
							Description = accountVo.Description,
							Status = Convert.ToString(accountVo.Enabled),
							AddTime = accountVo.AddTime
						};
						productMainViewModel.AccountCollection.Add(productViewModel);
					}
				});
				// An empty page marks the end of the data, so further scrolling stops fetching
				// until RefreshData sets canRefreshPage back to true.
				if ((accountVoList == null || accountVoList.Count == 0))
				{
					canRefreshPage = false;
				}
			}, WorkItemPriority.Normal);
		}

		private ScrollViewer GetDataGridScrollViewer()
		{
			// The ScrollViewer inside DgAccounts is looked up through VisualHelper once and then
			// cached for later calls.
			if (dataGridScrollViewer == null)
			{
				dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(this.DgAccounts);
			}
			return dataGridScrollViewer;
		}
	}
}
