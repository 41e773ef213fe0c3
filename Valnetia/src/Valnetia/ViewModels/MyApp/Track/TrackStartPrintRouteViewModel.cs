/*
 * Holds the route step of starting a print: the template being printed, the preset texts to pick
 * from and the route steps being edited. Both lists are get-only and changed in place.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 开始打印（追溯路线）视图模型
    /// </summary>
    public class TrackStartPrintRouteViewModel : PropertyChangedBase
    {
        private TrackTemplateViewModel _trackTemplate;
        /// <summary>打印模板</summary>
        public TrackTemplateViewModel TrackTemplate { get { return _trackTemplate; } set { _trackTemplate = value; NotifyPropertyChanged("TrackTemplate"); } }

        /// <summary>预设路线文字</summary>
        public ObservableCollection<TrackRouteTextViewModel> TrackRouteTexts { get; } = new ObservableCollection<TrackRouteTextViewModel>();

        /// <summary>追溯路线</summary>
        public ObservableCollection<TrackRouteViewModel> TrackRoutes { get; } = new ObservableCollection<TrackRouteViewModel>();
    }
}
