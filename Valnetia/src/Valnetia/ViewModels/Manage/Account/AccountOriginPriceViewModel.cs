/*
 * Holds the account whose opening amount is being changed, the new amount and the account choices.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Manage.Account
{
    /// <summary>
    /// 修改期初金额视图模型
    /// </summary>
    public class AccountOriginPriceViewModel : PropertyChangedBase
    {
        private string _accountId;
        /// <summary>
        /// 账户编号
        /// </summary>
        public string AccountId
        {
            get { return _accountId; }
            set { _accountId = value; NotifyPropertyChanged("AccountId"); }
        }

        /// <summary>
        /// Nullable so an empty input stays null and is told apart from an entered 0; the setter
        /// stores either as given.
        /// </summary>
        private decimal? _originPrice;
        /// <summary>
        /// 期初金额
        /// </summary>
        public decimal? OriginPrice
        {
            get { return _originPrice; }
            set { _originPrice = value; NotifyPropertyChanged("OriginPrice"); }
        }

        /// <summary>
        /// 账户选项
        /// </summary>
        public ObservableCollection<AccountViewModel> AccountCollection { get; } = new ObservableCollection<AccountViewModel>();
    }
}
