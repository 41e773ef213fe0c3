/*
 * One owner record with id, name, phone, remaining quantity, remark, enabled status and date
 * added, each a field whose setter stores the value and calls NotifyPropertyChanged with its name.
 */
namespace Valnetia.ViewModels
{
    /// <summary>
    /// 货主视图模型
    /// </summary>
    public class ShipperViewModel : PropertyChangedBase
    {
        private string id;
        private string name;
        private string phone;
        /// <summary>
        /// remainVolume is a double, so a fractional balance is kept; it starts at 0 until
        /// assigned.
        /// </summary>
        private double remainVolume;
        private string description;
        /// <summary>
        /// Status is text rather than a number, so the 0 and 1 in its comment are held as the
        /// strings "0" and "1", and nothing in this class turns them into a display name.
        /// </summary>
        private string status;
        /// <summary>
        /// addTime is a string, not a DateTime, so it is stored as given and is neither parsed nor
        /// checked here.
        /// </summary>
        private string addTime;

        /// <summary>
        /// 货主编号
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; NotifyPropertyChanged("Id"); }
        }

        /// <summary>
        /// 货主名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; NotifyPropertyChanged("Name"); }
        }

        /// <summary>
        /// 电话
        /// </summary>
        public string Phone
        {
            get { return phone; }
            set { phone = value; NotifyPropertyChanged("Phone"); }
        }

        /// <summary>
        /// 结余数量
        /// </summary>
        public double RemainVolume
        {
            get { return remainVolume; }
            set { remainVolume = value; NotifyPropertyChanged("RemainVolume"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; NotifyPropertyChanged("Description"); }
        }

        /// <summary>
        /// 启用状态（0停用 1启用）
        /// </summary>
        public string Status
        {
            get { return status; }
            set { status = value; NotifyPropertyChanged("Status"); }
        }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime
        {
            get { return addTime; }
            set { addTime = value; NotifyPropertyChanged("AddTime"); }
        }
    }
}
