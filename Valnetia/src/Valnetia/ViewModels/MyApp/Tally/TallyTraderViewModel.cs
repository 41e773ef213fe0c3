/*
 * Holds one trader row with its serial number, id, name, phone and payment summary figures. Each
 * figure is stored as delivered, and none is computed from the others here.
 */
namespace Valnetia.ViewModels.MyApp.Tally
{
    /// <summary>
    /// 交易对象视图模型
    /// </summary>
    public class TallyTraderViewModel : PropertyChangedBase
    {
        /// <summary>
        /// The serial number is a separate stored value, not the collection index.
        /// </summary>
        private long _serial;
        /// <summary>序号</summary>
        public long Serial { get { return _serial; } set { _serial = value; NotifyPropertyChanged("Serial"); } }

        private long _id;
        /// <summary>交易对象ID</summary>
        public long Id { get { return _id; } set { _id = value; NotifyPropertyChanged("Id"); } }

        private string _name;
        /// <summary>名称</summary>
        public string Name { get { return _name; } set { _name = value; NotifyPropertyChanged("Name"); } }

        private string _phone;
        /// <summary>电话</summary>
        public string Phone { get { return _phone; } set { _phone = value; NotifyPropertyChanged("Phone"); } }

        /// <summary>
        /// Counts are ints and amounts are decimals, so a trader with no records shows 0 and 0.
        /// </summary>
        private int _tallyPayeeNumber;
        /// <summary>收款笔数</summary>
        public int TallyPayeeNumber { get { return _tallyPayeeNumber; } set { _tallyPayeeNumber = value; NotifyPropertyChanged("TallyPayeeNumber"); } }

        private decimal _tallyPayeeMoney;
        /// <summary>收款金额</summary>
        public decimal TallyPayeeMoney { get { return _tallyPayeeMoney; } set { _tallyPayeeMoney = value; NotifyPropertyChanged("TallyPayeeMoney"); } }

        private int _tallyPayerNumber;
        /// <summary>付款笔数</summary>
        public int TallyPayerNumber { get { return _tallyPayerNumber; } set { _tallyPayerNumber = value; NotifyPropertyChanged("TallyPayerNumber"); } }

        private decimal _tallyPayerMoney;
        /// <summary>付款金额</summary>
        public decimal TallyPayerMoney { get { return _tallyPayerMoney; } set { _tallyPayerMoney = value; NotifyPropertyChanged("TallyPayerMoney"); } }

        /// <summary>
        /// The difference is stored on its own. Setting the in or out amounts does not update it,
        /// so it must be assigned with them.
        /// </summary>
        private decimal _tallyDifferMoney;
        /// <summary>收付差额</summary>
        public decimal TallyDifferMoney { get { return _tallyDifferMoney; } set { _tallyDifferMoney = value; NotifyPropertyChanged("TallyDifferMoney"); } }
    }
}
