/*
 * Adds a phone number to the account edit form it extends.
 */
namespace Valnetia.ViewModels.Manage.Shipper
{
    /// <summary>
    /// 货主新增、编辑视图模型
    /// </summary>
    public class ShipperDetailViewModel : Account.AccountDetailViewModel
    {
        private string _phone;
        /// <summary>
        /// 电话
        /// </summary>
        public string Phone
        {
            get { return _phone; }
            set { _phone = value; NotifyPropertyChanged("Phone"); }
        }

        /// <summary>
        /// 清空输入
        /// </summary>
        public new void Reset()
        {
            // Reset is declared with new, so a call through an AccountDetailViewModel reference
            // runs only the base Reset and leaves Phone set.
            base.Reset();
            Phone = null;
        }
    }
}
