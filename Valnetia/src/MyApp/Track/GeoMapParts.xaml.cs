/*
 * Panel showing the scan count for each province. LoadData binds the given list directly as
 * ItemsSource of ItemsProvinces, replacing any earlier list; passing null empties the control.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Valnetia.ViewModels.MyApp.Track;

namespace Valnetia.Pages.MyApp.Track
{
    /// <summary>
    /// GeoMapParts.xaml 的交互逻辑：各省扫码数的分布
    /// </summary>
    public partial class GeoMapParts : Border
    {
        public GeoMapParts()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 显示各省的扫码数
        /// </summary>
        public void LoadData(List<TrackDataProvinceViewModel> provinces)
        {
            this.ItemsProvinces.ItemsSource = provinces;
        }
    }
}
