/*
 * Holds the company settings form: name, phone, contact, address, description, avatar, and the
 * chosen province, city and county codes together with the region lists they are picked from.
 * Every property notifies on set, the three lists included. A list can therefore be refilled in
 * place or swapped for a new ObservableCollection, and a bound view sees either change.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Setting
{
    /// <summary>
    /// 公司信息设置视图模型
    /// </summary>
    public class SettingCompanyViewModel : PropertyChangedBase
    {
        private string companyName;
        private string phone;
        private string contact;
        private string address;
        private string description;
        private string avatar;
        /// <summary>
        /// The three chosen codes are independent strings. Nothing here clears the city or county
        /// code when the province changes, or refills CityRegions and CountyRegions.
        /// </summary>
        private string provinceCode;
        private string cityCode;
        private string countyCode;
        /// <summary>
        /// The lists start as empty collections rather than null, so bindings and Add calls work
        /// before any regions are loaded.
        /// </summary>
        private ObservableCollection<RegionViewModel> provinceRegions = new ObservableCollection<RegionViewModel>();
        private ObservableCollection<RegionViewModel> cityRegions = new ObservableCollection<RegionViewModel>();
        private ObservableCollection<RegionViewModel> countyRegions = new ObservableCollection<RegionViewModel>();

        /// <summary>
        /// 公司名称
        /// </summary>
        public string CompanyName
        {
            get { return companyName; }
            set { companyName = value; NotifyPropertyChanged("CompanyName"); }
        }

        /// <summary>
        /// 联系电话
        /// </summary>
        public string Phone
        {
            get { return phone; }
            set { phone = value; NotifyPropertyChanged("Phone"); }
        }

        /// <summary>
        /// 联系人
        /// </summary>
        public string Contact
        {
            get { return contact; }
            set { contact = value; NotifyPropertyChanged("Contact"); }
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
        /// 公司简介
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; NotifyPropertyChanged("Description"); }
        }

        /// <summary>
        /// 公司头像
        /// </summary>
        public string Avatar
        {
            get { return avatar; }
            set { avatar = value; NotifyPropertyChanged("Avatar"); }
        }

        /// <summary>
        /// 省代码
        /// </summary>
        public string ProvinceCode
        {
            get { return provinceCode; }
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
            // Assigning a new list notifies, but ProvinceCode keeps its value even if the new list
            // has no region with that code.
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
