/*
 * Holds the editable base profile plus the province, city and county choices used to pick a
 * region. Each level keeps a selected code and a separate list of RegionViewModel options. Nothing
 * here links them: changing ProvinceCode leaves CityRegions and CountyRegions as they were, so the
 * caller has to refill the lower lists and clear the lower codes itself. All setters store the
 * value first, then call NotifyPropertyChanged with the property name.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Profile
{
    /// <summary>
    /// 基本资料视图模型
    /// </summary>
    public class ProfileBaseInfoViewModel : PropertyChangedBase
    {
        private string nickname;
        private string phone;
        /// <summary>
        /// Stored as an int, so a new instance starts at 0 before any value is loaded.
        /// </summary>
        private int gender;
        private string address;
        private string description;
        /// <summary>
        /// Region selection is kept as codes, not RegionViewModel references, so matching a code
        /// against the option lists is left to the caller.
        /// </summary>
        private string provinceCode;
        private string cityCode;
        private string countyCode;
        /// <summary>
        /// All three lists start empty. Replacing a list instance through its setter notifies under
        /// the list's property name, whereas Add and Clear on the existing instance notify through
        /// the collection itself.
        /// </summary>
        private ObservableCollection<RegionViewModel> provinceRegions = new ObservableCollection<RegionViewModel>();
        private ObservableCollection<RegionViewModel> cityRegions = new ObservableCollection<RegionViewModel>();
        private ObservableCollection<RegionViewModel> countyRegions = new ObservableCollection<RegionViewModel>();

        /// <summary>
        /// 昵称
        /// </summary>
        public string Nickname
        {
            get { return nickname; }
            set { nickname = value; NotifyPropertyChanged("Nickname"); }
        }

        /// <summary>
        /// 手机号
        /// </summary>
        public string Phone
        {
            get { return phone; }
            set { phone = value; NotifyPropertyChanged("Phone"); }
        }

        /// <summary>
        /// 性别（1男 0女）
        /// </summary>
        public int Gender
        {
            get { return gender; }
            set { gender = value; NotifyPropertyChanged("Gender"); }
        }

        /// <summary>
        /// 详细地址
        /// </summary>
        public string Address
        {
            get { return address; }
            set { address = value; NotifyPropertyChanged("Address"); }
        }

        /// <summary>
        /// 简介
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; NotifyPropertyChanged("Description"); }
        }

        /// <summary>
        /// 省代码
        /// </summary>
        public string ProvinceCode
        {
            get { return provinceCode; }
            // Setting a new province code does not touch CityCode or CountyCode, which can then
            // point to regions outside the new province until they are reset.
            set { provinceCode = value; NotifyPropertyChanged("ProvinceCode"); }
        }

        /// <summary>
        /// 市代码
        /// </summary>
        public string CityCode
        {
            get { return cityCode; }
            set { cityCode = value; NotifyPropertyChanged("CityCode"); }
        }

        /// <summary>
        /// 县代码
        /// </summary>
        public string CountyCode
        {
            get { return countyCode; }
            set { countyCode = value; NotifyPropertyChanged("CountyCode"); }
        }

        /// <summary>
        /// 省列表
        /// </summary>
        public ObservableCollection<RegionViewModel> ProvinceRegions
        {
            get { return provinceRegions; }
            set { provinceRegions = value; NotifyPropertyChanged("ProvinceRegions"); }
        }

        /// <summary>
        /// 市列表
        /// </summary>
        public ObservableCollection<RegionViewModel> CityRegions
        {
            get { return cityRegions; }
            set { cityRegions = value; NotifyPropertyChanged("CityRegions"); }
        }

        /// <summary>
        /// 县列表
        /// </summary>
        public ObservableCollection<RegionViewModel> CountyRegions
        {
            get { return countyRegions; }
            set { countyRegions = value; NotifyPropertyChanged("CountyRegions"); }
        }
    }
}
