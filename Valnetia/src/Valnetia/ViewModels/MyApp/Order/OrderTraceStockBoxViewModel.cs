using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Order
{
    /// <summary>
    /// 库存订单跟踪记录视图模型
    /// </summary>
    public class OrderTraceStockBoxViewModel : PropertyChangedBase
    {
        /// <summary>跟踪记录</summary>
        public ObservableCollection<OrderTraceDataViewModel> OrderTraceDataList { get; } = new ObservableCollection<OrderTraceDataViewModel>();
    }
}
