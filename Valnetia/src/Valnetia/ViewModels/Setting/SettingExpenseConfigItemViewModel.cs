/*
 * One row of the income and expense category list, with serial number, id, name, icon path and
 * sort value; each setter stores its field and then calls NotifyPropertyChanged with the matching
 * property name.
 */
namespace Valnetia.ViewModels.Setting
{
    /// <summary>
    /// 收支类别行
    /// </summary>
    public class SettingExpenseConfigItemViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Serial and Sequence are separate integers with no link in this class, so changing one
        /// leaves the other as it was, and both start at 0.
        /// </summary>
        private int serial;
        private string id;
        private string expenseName;
        private string iconPath;
        private int sequence;

        /// <summary>
        /// 序号
        /// </summary>
        public int Serial
        {
            get { return serial; }
            set { serial = value; NotifyPropertyChanged("Serial"); }
        }

        /// <summary>
        /// 编号
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; NotifyPropertyChanged("Id"); }
        }

        /// <summary>
        /// 类别名称
        /// </summary>
        public string ExpenseName
        {
            get { return expenseName; }
            set { expenseName = value; NotifyPropertyChanged("ExpenseName"); }
        }

        /// <summary>
        /// 图标
        /// </summary>
        public string IconPath
        {
            get { return iconPath; }
            set { iconPath = value; NotifyPropertyChanged("IconPath"); }
        }

        /// <summary>
        /// 排序
        /// </summary>
        public int Sequence
        {
            get { return sequence; }
            set { sequence = value; NotifyPropertyChanged("Sequence"); }
        }
    }
}
