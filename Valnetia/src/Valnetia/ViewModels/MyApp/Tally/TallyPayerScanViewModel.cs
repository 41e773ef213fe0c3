using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Tally
{
    /// <summary>
    /// 付款记录查询视图模型
    /// </summary>
    public class TallyPayerScanViewModel : TallyScanViewModel<TallyPayerViewModel>
    {
        /// <summary>付款记录</summary>
        public ObservableCollection<TallyPayerViewModel> TallyPayers { get { return Items; } }
    }
}
