/*
 * Holds the printer choice step before printing: the local printers to choose from, the selected
 * printer id, the sheet count and the template to print.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 开始打印（选择打印机）视图模型
    /// </summary>
    public class TrackPrinterExecutorViewModel : PropertyChangedBase
    {
        /// <summary>
        /// The selection is kept as an id string. Nothing here checks that it matches an entry in
        /// Printers.
        /// </summary>
        private string _printerId;
        /// <summary>选中的打印机</summary>
        public string PrinterId { get { return _printerId; } set { _printerId = value; NotifyPropertyChanged("PrinterId"); } }

        private int _printCount;
        /// <summary>打印张数</summary>
        public int PrintCount { get { return _printCount; } set { _printCount = value; NotifyPropertyChanged("PrintCount"); } }

        private TrackTemplateViewModel _trackTemplate;
        /// <summary>打印模板</summary>
        public TrackTemplateViewModel TrackTemplate { get { return _trackTemplate; } set { _trackTemplate = value; NotifyPropertyChanged("TrackTemplate"); } }

        /// <summary>本机打印机</summary>
        public ObservableCollection<PrinterViewModel> Printers { get; } = new ObservableCollection<PrinterViewModel>();
    }
}
