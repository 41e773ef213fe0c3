/*
 * Pairs one print job id with the trace codes printed by it. The item collection is get-only, so
 * callers add and clear items in place.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 打印明细视图模型
    /// </summary>
    public class TrackPrintRecordInfoViewModel : PropertyChangedBase
    {
        private long _id;
        /// <summary>打印ID</summary>
        public long Id { get { return _id; } set { _id = value; NotifyPropertyChanged("Id"); } }

        /// <summary>打印出的追溯码</summary>
        public ObservableCollection<TrackPrintItemViewModel> TrackPrintItems { get; } = new ObservableCollection<TrackPrintItemViewModel>();
    }
}
