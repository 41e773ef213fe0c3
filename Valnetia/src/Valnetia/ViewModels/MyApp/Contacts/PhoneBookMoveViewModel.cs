/*
 * Backs a dialog that moves chosen contacts into another group: PhoneBookGroupId holds the target,
 * PhoneBookGroups feeds the picker and ChoosePhoneBooks lists the contacts to move. Both
 * collections are get-only and created once, so they are cleared and refilled rather than
 * replaced.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Contacts
{
    /// <summary>
    /// 联系人移动分组视图模型
    /// </summary>
    public class PhoneBookMoveViewModel : PropertyChangedBase
    {
        private long _phoneBookGroupId;
        /// <summary>
        /// 目标分组ID
        /// </summary>
        public long PhoneBookGroupId
        {
            get { return _phoneBookGroupId; }
            set { _phoneBookGroupId = value; this.NotifyPropertyChanged("PhoneBookGroupId"); }
        }

        /// <summary>
        /// 分组下拉
        /// </summary>
        public ObservableCollection<PhoneBookGroupViewModel> PhoneBookGroups { get; } = new ObservableCollection<PhoneBookGroupViewModel>();

        /// <summary>
        /// 要移动的联系人
        /// </summary>
        public ObservableCollection<PhoneBookViewModel> ChoosePhoneBooks { get; } = new ObservableCollection<PhoneBookViewModel>();
    }
}
