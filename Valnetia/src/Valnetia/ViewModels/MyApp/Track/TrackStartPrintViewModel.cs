/*
 * Holds the information step of starting a print. It inherits every template field from
 * TrackTemplateViewModel, keeps a separate TrackTemplate reference, and adds six region option
 * lists for choosing the province, city and county of both the product origin and the enterprise.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 开始打印（追溯信息）视图模型：编辑模板的各项与地区选项
    /// </summary>
    public class TrackStartPrintViewModel : TrackTemplateViewModel
    {
        /// <summary>
        /// Separate from the fields inherited from TrackTemplateViewModel. Nothing here copies
        /// values between this object and TrackTemplate.
        /// </summary>
        private TrackTemplateViewModel _trackTemplate;
        /// <summary>正在编辑的打印模板</summary>
        public TrackTemplateViewModel TrackTemplate { get { return _trackTemplate; } set { _trackTemplate = value; NotifyPropertyChanged("TrackTemplate"); } }

        /// <summary>产地省份</summary>
        public ObservableCollection<RegionViewModel> ProductProvinceRegions { get; } = new ObservableCollection<RegionViewModel>();

        /// <summary>产地城市</summary>
        public ObservableCollection<RegionViewModel> ProductCityRegions { get; } = new ObservableCollection<RegionViewModel>();

        /// <summary>产地区县</summary>
        public ObservableCollection<RegionViewModel> ProductCountyRegions { get; } = new ObservableCollection<RegionViewModel>();

        /// <summary>企业所在省份</summary>
        public ObservableCollection<RegionViewModel> EnterpriseProvinceRegions { get; } = new ObservableCollection<RegionViewModel>();

        /// <summary>企业所在城市</summary>
        public ObservableCollection<RegionViewModel> EnterpriseCityRegions { get; } = new ObservableCollection<RegionViewModel>();

        /// <summary>企业所在区县</summary>
        public ObservableCollection<RegionViewModel> EnterpriseCountyRegions { get; } = new ObservableCollection<RegionViewModel>();
    }
}
