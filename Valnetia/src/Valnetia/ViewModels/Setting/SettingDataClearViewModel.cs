/*
 * Holds the state of the data-clear form: which kinds of records to clear, an acknowledgement
 * flag, and the phone, verification code, countdown, ticket and confirmation text that go with the
 * request. Each property is a plain field with a setter that stores the value and then calls
 * NotifyPropertyChanged with the property's own name as a string literal. No property validates
 * input or changes another, so the flags, code and countdown are only as consistent as the code
 * that assigns them.
 */
namespace Valnetia.ViewModels.Setting
{
    /// <summary>
    /// 数据清除视图模型
    /// </summary>
    public class SettingDataClearViewModel : PropertyChangedBase
    {
        private string phone;
        /// <summary>
        /// The six clear flags are independent and start false, so a new instance has nothing
        /// selected for clearing.
        /// </summary>
        private bool isExchangeOrderClear;
        private bool isStockOrderClear;
        private bool isStockClear;
        private bool isProductClear;
        private bool isShipperClear;
        private bool isUserNameClear;
        /// <summary>
        /// CheckAllItem is not derived from the six flags above: setting it changes none of them,
        /// and changing them does not update it.
        /// </summary>
        private bool checkAllItem;
        private string validCode;
        /// <summary>
        /// codeTimeout starts at 0 and changes only when CodeTimeout is assigned; nothing in this
        /// class counts it down.
        /// </summary>
        private int codeTimeout;
        private string ticket;
        private string confirmWord;

        /// <summary>
        /// 接收验证码的手机号
        /// </summary>
        public string Phone
        {
            get { return phone; }
            // The setter does not compare old and new values, so assigning the same phone again
            // still calls NotifyPropertyChanged. The literal must match the property name, so a
            // rename needs the string changed too.
            set { phone = value; NotifyPropertyChanged("Phone"); }
        }

        /// <summary>
        /// 清除收购、销售单
        /// </summary>
        public bool IsExchangeOrderClear
        {
            get { return isExchangeOrderClear; }
            set { isExchangeOrderClear = value; NotifyPropertyChanged("IsExchangeOrderClear"); }
        }

        /// <summary>
        /// 清除出入库单
        /// </summary>
        public bool IsStockOrderClear
        {
            get { return isStockOrderClear; }
            set { isStockOrderClear = value; NotifyPropertyChanged("IsStockOrderClear"); }
        }

        /// <summary>
        /// 清除库存
        /// </summary>
        public bool IsStockClear
        {
            get { return isStockClear; }
            set { isStockClear = value; NotifyPropertyChanged("IsStockClear"); }
        }

        /// <summary>
        /// 清除商品
        /// </summary>
        public bool IsProductClear
        {
            get { return isProductClear; }
            set { isProductClear = value; NotifyPropertyChanged("IsProductClear"); }
        }

        /// <summary>
        /// 清除客户
        /// </summary>
        public bool IsShipperClear
        {
            get { return isShipperClear; }
            set { isShipperClear = value; NotifyPropertyChanged("IsShipperClear"); }
        }

        /// <summary>
        /// 清除账号资料
        /// </summary>
        public bool IsUserNameClear
        {
            get { return isUserNameClear; }
            set { isUserNameClear = value; NotifyPropertyChanged("IsUserNameClear"); }
        }

        /// <summary>
        /// 已确认清除所选数据
        /// </summary>
        public bool CheckAllItem
        {
            get { return checkAllItem; }
            set { checkAllItem = value; NotifyPropertyChanged("CheckAllItem"); }
        }

        /// <summary>
        /// 验证码
        /// </summary>
        public string ValidCode
        {
            get { return validCode; }
            set { validCode = value; NotifyPropertyChanged("ValidCode"); }
        }

        /// <summary>
        /// 验证码剩余秒数
        /// </summary>
        public int CodeTimeout
        {
            get { return codeTimeout; }
            set { codeTimeout = value; NotifyPropertyChanged("CodeTimeout"); }
        }

        /// <summary>
        /// 清除票证
        /// </summary>
        public string Ticket
        {
            get { return ticket; }
            set { ticket = value; NotifyPropertyChanged("Ticket"); }
        }

        /// <summary>
        /// 确认文字
        /// </summary>
        public string ConfirmWord
        {
            get { return confirmWord; }
            set { confirmWord = value; NotifyPropertyChanged("ConfirmWord"); }
        }
    }
}
