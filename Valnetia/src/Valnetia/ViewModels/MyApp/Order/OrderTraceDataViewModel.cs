/*
 * Represents one record in an order's trace, with a content type, title, description, time, and
 * flags marking the first and last record of a list. Both order snapshots are created with the
 * object and have no setter, so ExchangeOrder and StockOrder are never null and are filled in
 * place rather than replaced.
 */
using System;

namespace Valnetia.ViewModels.MyApp.Order
{
    /// <summary>
    /// 一条订单跟踪记录视图模型
    /// </summary>
    public class OrderTraceDataViewModel : PropertyChangedBase
    {
        private int _contentType;
        /// <summary>内容类型</summary>
        public int ContentType { get { return _contentType; } set { _contentType = value; NotifyPropertyChanged("ContentType"); } }

        private string _title;
        /// <summary>标题</summary>
        public string Title { get { return _title; } set { _title = value; NotifyPropertyChanged("Title"); } }

        private string _description;
        /// <summary>描述</summary>
        public string Description { get { return _description; } set { _description = value; NotifyPropertyChanged("Description"); } }

        private DateTime? _addTime;
        /// <summary>记录时间</summary>
        public DateTime? AddTime { get { return _addTime; } set { _addTime = value; NotifyPropertyChanged("AddTime"); } }

        /// <summary>
        /// FirstIndex and LastIndex are not derived from any list here, so whoever builds the trace
        /// list must set them.
        /// </summary>
        private bool _firstIndex;
        /// <summary>是否第一条</summary>
        public bool FirstIndex { get { return _firstIndex; } set { _firstIndex = value; NotifyPropertyChanged("FirstIndex"); } }

        private bool _lastIndex;
        /// <summary>是否最后一条</summary>
        public bool LastIndex { get { return _lastIndex; } set { _lastIndex = value; NotifyPropertyChanged("LastIndex"); } }

        /// <summary>交易订单快照</summary>
        public OrderTraceExchangeOrderViewModel ExchangeOrder { get; } = new OrderTraceExchangeOrderViewModel();

        /// <summary>库存订单快照</summary>
        public OrderTraceStockOrderViewModel StockOrder { get; } = new OrderTraceStockOrderViewModel();
    }
}
