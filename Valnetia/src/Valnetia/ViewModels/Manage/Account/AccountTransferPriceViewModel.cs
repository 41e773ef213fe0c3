/*
 * Holds the input for moving an amount from one account to another: the source and target account
 * ids, an optional amount, a note and the list of accounts to pick from. Each setter stores its
 * value and calls NotifyPropertyChanged with the property's name. It does so on every assignment,
 * with no check for an unchanged value.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Manage.Account
{
    /// <summary>
    /// 账户互转视图模型
    /// </summary>
    public class AccountTransferPriceViewModel : PropertyChangedBase
    {
        private string _fromAccountId;
        /// <summary>
        /// 转出账户
        /// </summary>
        public string FromAccountId
        {
            get { return _fromAccountId; }
            set { _fromAccountId = value; NotifyPropertyChanged("FromAccountId"); }
        }

        private string _toAccountId;
        /// <summary>
        /// 转入账户
        /// </summary>
        public string ToAccountId
        {
            get { return _toAccountId; }
            set { _toAccountId = value; NotifyPropertyChanged("ToAccountId"); }
        }

        /// <summary>
        /// Nullable, so an empty amount field stays null and is kept apart from an entered zero.
        /// </summary>
        private decimal? _price;
        /// <summary>
        /// 转账金额
        /// </summary>
        public decimal? Price
        {
            get { return _price; }
            set { _price = value; NotifyPropertyChanged("Price"); }
        }

        private string _description;
        /// <summary>
        /// 备注
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; NotifyPropertyChanged("Description"); }
        }

        /// <summary>
        /// 账户选项
        /// </summary>
        public ObservableCollection<AccountViewModel> AccountCollection { get; } = new ObservableCollection<AccountViewModel>();
    }
}
