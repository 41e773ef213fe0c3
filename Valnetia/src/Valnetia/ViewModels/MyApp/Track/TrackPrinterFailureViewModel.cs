/*
 * Keeps what a failed print needs for a retry: the printer name, the sheet count, the template and
 * the ids of the trace codes to print. Each setter notifies bound views.
 */
using System.Collections.Generic;

namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 打印失败视图模型（重新打印用）
    /// </summary>
    public class TrackPrinterFailureViewModel : PropertyChangedBase
    {
        private string _printName;
        /// <summary>打印机名称</summary>
        public string PrintName { get { return _printName; } set { _printName = value; NotifyPropertyChanged("PrintName"); } }

        private int _printCount;
        /// <summary>打印张数</summary>
        public int PrintCount { get { return _printCount; } set { _printCount = value; NotifyPropertyChanged("PrintCount"); } }

        private TrackTemplateViewModel _trackTemplate;
        /// <summary>打印模板</summary>
        public TrackTemplateViewModel TrackTemplate { get { return _trackTemplate; } set { _trackTemplate = value; NotifyPropertyChanged("TrackTemplate"); } }

        /// <summary>
        /// Assigning a new list notifies, but adding to or removing from the same List does not,
        /// since List raises no change events.
        /// </summary>
        private List<long> _trackPrintIdList;
        /// <summary>要打印的追溯码ID</summary>
        public List<long> TrackPrintIdList { get { return _trackPrintIdList; } set { _trackPrintIdList = value; NotifyPropertyChanged("TrackPrintIdList"); } }
    }
}
