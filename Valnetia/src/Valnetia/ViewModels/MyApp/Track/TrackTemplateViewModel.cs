/*
 * Holds one print template: its name, the product and its origin, the listing date, the shelf
 * life, enterprise details and the ordered steps of its trace route. Each scalar setter stores the
 * value and passes its own property name as a string to NotifyPropertyChanged, so renaming a
 * property means updating that string too. Regions are kept as independent code and name pairs per
 * level, so callers set both. TrackRoutes is get-only and created once, so routes are edited in
 * place and the same collection stays bound.
 */
using System;
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 打印模板（追溯信息与路线）视图模型
    /// </summary>
    public class TrackTemplateViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Serial is a display number, separate from Id, which identifies the template.
        /// </summary>
        private int _serial;
        /// <summary>序号</summary>
        public int Serial { get { return _serial; } set { _serial = value; NotifyPropertyChanged("Serial"); } }

        private long _id;
        /// <summary>模板ID</summary>
        public long Id { get { return _id; } set { _id = value; NotifyPropertyChanged("Id"); } }

        private string _name;
        /// <summary>模板名称</summary>
        public string Name { get { return _name; } set { _name = value; NotifyPropertyChanged("Name"); } }

        private string _productName;
        /// <summary>产品名称</summary>
        public string ProductName { get { return _productName; } set { _productName = value; NotifyPropertyChanged("ProductName"); } }

        /// <summary>
        /// The code and name for each region level are set separately. Nothing here looks up a name
        /// from its code or clears lower levels when a higher one changes, so changing the province
        /// leaves the city and district fields as they were.
        /// </summary>
        private string _productProvinceCode;
        /// <summary>产地省代码</summary>
        public string ProductProvinceCode { get { return _productProvinceCode; } set { _productProvinceCode = value; NotifyPropertyChanged("ProductProvinceCode"); } }

        private string _productProvinceName;
        /// <summary>产地省名称</summary>
        public string ProductProvinceName { get { return _productProvinceName; } set { _productProvinceName = value; NotifyPropertyChanged("ProductProvinceName"); } }

        private string _productCityCode;
        /// <summary>产地市代码</summary>
        public string ProductCityCode { get { return _productCityCode; } set { _productCityCode = value; NotifyPropertyChanged("ProductCityCode"); } }

        private string _productCityName;
        /// <summary>产地市名称</summary>
        public string ProductCityName { get { return _productCityName; } set { _productCityName = value; NotifyPropertyChanged("ProductCityName"); } }

        private string _productDistrictCode;
        /// <summary>产地区县代码</summary>
        public string ProductDistrictCode { get { return _productDistrictCode; } set { _productDistrictCode = value; NotifyPropertyChanged("ProductDistrictCode"); } }

        private string _productDistrictName;
        /// <summary>产地区县名称</summary>
        public string ProductDistrictName { get { return _productDistrictName; } set { _productDistrictName = value; NotifyPropertyChanged("ProductDistrictName"); } }

        /// <summary>
        /// A separate string that nothing here builds from the province, city and district names
        /// above. It can differ from them unless the caller keeps them in step.
        /// </summary>
        private string _productFullAddress;
        /// <summary>产地全称</summary>
        public string ProductFullAddress { get { return _productFullAddress; } set { _productFullAddress = value; NotifyPropertyChanged("ProductFullAddress"); } }

        /// <summary>
        /// ListingDate and ListingDateName are independent: the text is not derived from the date,
        /// and a null ListingDate means no date is set.
        /// </summary>
        private DateTime? _listingDate;
        /// <summary>上市日期</summary>
        public DateTime? ListingDate { get { return _listingDate; } set { _listingDate = value; NotifyPropertyChanged("ListingDate"); } }

        private string _listingDateName;
        /// <summary>上市日期（文字）</summary>
        public string ListingDateName { get { return _listingDateName; } set { _listingDateName = value; NotifyPropertyChanged("ListingDateName"); } }

        /// <summary>
        /// Nullable months, so null means no shelf life was given. TrackPrintItemViewModel, by
        /// contrast, holds a non-nullable int.
        /// </summary>
        private int? _qualityExpiration;
        /// <summary>保质期（月）</summary>
        public int? QualityExpiration { get { return _qualityExpiration; } set { _qualityExpiration = value; NotifyPropertyChanged("QualityExpiration"); } }

        private string _enterpriseName;
        /// <summary>企业名称</summary>
        public string EnterpriseName { get { return _enterpriseName; } set { _enterpriseName = value; NotifyPropertyChanged("EnterpriseName"); } }

        /// <summary>
        /// Free text, held apart from the enterprise region codes and names below.
        /// </summary>
        private string _enterpriseAddress;
        /// <summary>企业地址</summary>
        public string EnterpriseAddress { get { return _enterpriseAddress; } set { _enterpriseAddress = value; NotifyPropertyChanged("EnterpriseAddress"); } }

        private string _enterpriseDescription;
        /// <summary>企业简介</summary>
        public string EnterpriseDescription { get { return _enterpriseDescription; } set { _enterpriseDescription = value; NotifyPropertyChanged("EnterpriseDescription"); } }

        /// <summary>
        /// The enterprise region fields mirror the product origin ones: a code and a name per
        /// level, each set on its own with no cascade.
        /// </summary>
        private string _enterpriseProvinceCode;
        /// <summary>企业所在省代码</summary>
        public string EnterpriseProvinceCode { get { return _enterpriseProvinceCode; } set { _enterpriseProvinceCode = value; NotifyPropertyChanged("EnterpriseProvinceCode"); } }

        private string _enterpriseProvinceName;
        /// <summary>企业所在省名称</summary>
        public string EnterpriseProvinceName { get { return _enterpriseProvinceName; } set { _enterpriseProvinceName = value; NotifyPropertyChanged("EnterpriseProvinceName"); } }

        private string _enterpriseCityCode;
        /// <summary>企业所在市代码</summary>
        public string EnterpriseCityCode { get { return _enterpriseCityCode; } set { _enterpriseCityCode = value; NotifyPropertyChanged("EnterpriseCityCode"); } }

        private string _enterpriseCityName;
        /// <summary>企业所在市名称</summary>
        public string EnterpriseCityName { get { return _enterpriseCityName; } set { _enterpriseCityName = value; NotifyPropertyChanged("EnterpriseCityName"); } }

        private string _enterpriseDistrictCode;
        /// <summary>企业所在区县代码</summary>
        public string EnterpriseDistrictCode { get { return _enterpriseDistrictCode; } set { _enterpriseDistrictCode = value; NotifyPropertyChanged("EnterpriseDistrictCode"); } }

        /// <summary>
        /// District is the lowest region level held here. Nothing in this class passes these names
        /// into the TranslationDocTexts of the TrackRoutes steps.
        /// </summary>
        private string _enterpriseDistrictName;
        /// <summary>企业所在区县名称</summary>
        public string EnterpriseDistrictName { get { return _enterpriseDistrictName; } set { _enterpriseDistrictName = value; NotifyPropertyChanged("EnterpriseDistrictName"); } }

        /// <summary>追溯路线</summary>
        public ObservableCollection<TrackRouteViewModel> TrackRoutes { get; } = new ObservableCollection<TrackRouteViewModel>();
    }
}
