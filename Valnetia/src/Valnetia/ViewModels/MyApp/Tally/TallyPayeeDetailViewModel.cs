/*
 * Holds the form for adding or editing a payment record, together with the accounts a user can
 * pick from. Reset clears every record field back to a new record and sets the trade time to the
 * current moment. TallyPayerDetailViewModel derives from this class without adding members, so
 * payment-out forms share these fields and this Reset.
 */
using System;
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Tally
{
    /// <summary>
    /// 收款记录新增、编辑视图模型
    /// </summary>
    public class TallyPayeeDetailViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Reset sets this to 0, the same as its default.
        /// </summary>
        private long _id;
        /// <summary>记录ID</summary>
        public long Id { get { return _id; } set { _id = value; NotifyPropertyChanged("Id"); } }

        private long _traderId;
        /// <summary>交易对象ID</summary>
        public long TraderId { get { return _traderId; } set { _traderId = value; NotifyPropertyChanged("TraderId"); } }

        private string _traderName;
        /// <summary>交易对象</summary>
        public string TraderName { get { return _traderName; } set { _traderName = value; NotifyPropertyChanged("TraderName"); } }

        private string _traderPhone;
        /// <summary>交易对象电话</summary>
        public string TraderPhone { get { return _traderPhone; } set { _traderPhone = value; NotifyPropertyChanged("TraderPhone"); } }

        /// <summary>
        /// Unlike the list row model, which keeps its trade time as a string, the form keeps a
        /// DateTime so it can be edited. Before Reset runs, it holds default(DateTime).
        /// </summary>
        private DateTime _traderTime;
        /// <summary>交易时间</summary>
        public DateTime TraderTime { get { return _traderTime; } set { _traderTime = value; NotifyPropertyChanged("TraderTime"); } }

        /// <summary>
        /// Money is the raw text typed by the user, so it may be empty or non-numeric until it is
        /// parsed elsewhere.
        /// </summary>
        private string _money;
        /// <summary>金额（输入的文字）</summary>
        public string Money { get { return _money; } set { _money = value; NotifyPropertyChanged("Money"); } }

        private string _accountId;
        /// <summary>账户ID</summary>
        public string AccountId { get { return _accountId; } set { _accountId = value; NotifyPropertyChanged("AccountId"); } }

        private string _accountName;
        /// <summary>账户名称</summary>
        public string AccountName { get { return _accountName; } set { _accountName = value; NotifyPropertyChanged("AccountName"); } }

        private string _remark;
        /// <summary>备注</summary>
        public string Remark { get { return _remark; } set { _remark = value; NotifyPropertyChanged("Remark"); } }

        /// <summary>
        /// Both timestamps are display strings, and Reset sets them to null.
        /// </summary>
        private string _addTime;
        /// <summary>添加时间</summary>
        public string AddTime { get { return _addTime; } set { _addTime = value; NotifyPropertyChanged("AddTime"); } }

        private string _lastUpdateTime;
        /// <summary>最后修改时间</summary>
        public string LastUpdateTime { get { return _lastUpdateTime; } set { _lastUpdateTime = value; NotifyPropertyChanged("LastUpdateTime"); } }

        /// <summary>可选账户</summary>
        public ObservableCollection<AccountViewModel> Accounts { get; } = new ObservableCollection<AccountViewModel>();

        /// <summary>
        /// 清空为新记录（交易时间为现在）
        /// </summary>
        public void Reset()
        {
            // Accounts is left untouched, so the loaded account choices survive a reset.
            Id = 0;
            TraderId = 0;
            TraderName = null;
            TraderPhone = null;
            // DateTime.Now includes the time of day, so a reset record gets the current minute and
            // second, not midnight.
            TraderTime = DateTime.Now;
            Money = null;
            AccountId = null;
            AccountName = null;
            Remark = null;
            AddTime = null;
            LastUpdateTime = null;
        }
    }
}
