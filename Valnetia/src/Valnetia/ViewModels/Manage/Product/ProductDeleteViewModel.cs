/*
 * Holds the state of a delete prompt for one product: the id to delete, a code the user types and
 * a countdown in seconds. It only stores and notifies these values; it neither checks the code nor
 * counts the timer down.
 */
namespace Valnetia.ViewModels.Manage.Product
{
    /// <summary>
    /// 删除商品（验证码、倒计时）视图模型
    /// </summary>
    public class ProductDeleteViewModel : PropertyChangedBase
    {
        private string _id;
        /// <summary>
        /// 要删除的编号
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; NotifyPropertyChanged("Id"); }
        }

        private string _validCode;
        /// <summary>
        /// 删除验证码
        /// </summary>
        public string ValidCode
        {
            get { return _validCode; }
            set { _validCode = value; NotifyPropertyChanged("ValidCode"); }
        }

        private int _codeTimeout;
        /// <summary>
        /// 可删除前的倒计时（秒）
        /// </summary>
        public int CodeTimeout
        {
            get { return _codeTimeout; }
            set { _codeTimeout = value; NotifyPropertyChanged("CodeTimeout"); }
        }
    }
}
