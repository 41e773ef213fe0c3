/*
 * Holds what the print-complete step shows: how many sheets were printed and which template was
 * used. Both setters notify bound views.
 */
namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 打印完成视图模型
    /// </summary>
    public class TrackPrinterCompleteViewModel : PropertyChangedBase
    {
        private int _printCount;
        /// <summary>打印张数</summary>
        public int PrintCount { get { return _printCount; } set { _printCount = value; NotifyPropertyChanged("PrintCount"); } }

        private TrackTemplateViewModel _trackTemplate;
        /// <summary>打印模板</summary>
        public TrackTemplateViewModel TrackTemplate { get { return _trackTemplate; } set { _trackTemplate = value; NotifyPropertyChanged("TrackTemplate"); } }
    }
}
