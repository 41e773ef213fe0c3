/*
 * Holds the editable fields of a buyer record for an add or edit form: an id, name, phone and
 * note, plus a mode flag. Each setter stores the value and calls NotifyPropertyChanged with its
 * own name as a literal string, so renaming a property means changing its string too.
 */
namespace Valnetia.ViewModels.Manage.Buyer
{
    /// <summary>
    /// 买货方新增、编辑视图模型
    /// </summary>
    public class BuyerDetailViewModel : PropertyChangedBase
    {
        private string _id;
        /// <summary>
        /// 买货方编号
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; NotifyPropertyChanged("Id"); }
        }

        private string _name;
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; NotifyPropertyChanged("Name"); }
        }

        private string _phone;
        /// <summary>
        /// 电话
        /// </summary>
        public string Phone
        {
            get { return _phone; }
            set { _phone = value; NotifyPropertyChanged("Phone"); }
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

        private int _actionMode;
        /// <summary>
        /// 0新增 1编辑
        /// </summary>
        public int ActionMode
        {
            get { return _actionMode; }
            set { _actionMode = value; NotifyPropertyChanged("ActionMode"); }
        }

        /// <summary>
        /// 清空输入
        /// </summary>
        public void Reset()
        {
            // Reset nulls the four text fields through their setters, so each one notifies. It
            // leaves ActionMode as it was, so the mode must be set again when the form is reused.
            Id = null;
            Name = null;
            Phone = null;
            Description = null;
        }
    }
}
