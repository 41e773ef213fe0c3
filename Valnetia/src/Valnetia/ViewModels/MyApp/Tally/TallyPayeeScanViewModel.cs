using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Tally
{
    /// <summary>
    /// 收款记录查询视图模型
    /// </summary>
    public class TallyPayeeScanViewModel : TallyScanViewModel<TallyPayeeViewModel>
    {
        /// <summary>收款记录</summary>
        public ObservableCollection<TallyPayeeViewModel> TallyPayees { get { return Items; } }
    }
}
