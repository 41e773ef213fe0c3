/*
 * One print job row in the print history: its id, a display serial, the enterprise, product and
 * batch, the number of codes printed and the print time. Each property notifies bound views on
 * assignment.
 */
namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 一次打印的记录视图模型
    /// </summary>
    public class TrackPrintViewModel : PropertyChangedBase
    {
        private long _id;
        /// <summary>打印ID</summary>
        public long Id { get { return _id; } set { _id = value; NotifyPropertyChanged("Id"); } }

        /// <summary>
        /// Serial is separate from Id: Id identifies the print job, while Serial is an int that
        /// nothing here derives from Id or from the row's position.
        /// </summary>
        private int _serial;
        /// <summary>序号</summary>
        public int Serial { get { return _serial; } set { _serial = value; NotifyPropertyChanged("Serial"); } }

        private string _enterpriseName;
        /// <summary>企业名称</summary>
        public string EnterpriseName { get { return _enterpriseName; } set { _enterpriseName = value; NotifyPropertyChanged("EnterpriseName"); } }

        private string _productName;
        /// <summary>产品名称</summary>
        public string ProductName { get { return _productName; } set { _productName = value; NotifyPropertyChanged("ProductName"); } }

        private string _productBatchNumber;
        /// <summary>产品批号</summary>
        public string ProductBatchNumber { get { return _productBatchNumber; } set { _productBatchNumber = value; NotifyPropertyChanged("ProductBatchNumber"); } }

        private int _printCount;
        /// <summary>打印数量</summary>
        public int PrintCount { get { return _printCount; } set { _printCount = value; NotifyPropertyChanged("PrintCount"); } }

        /// <summary>
        /// Kept as a preformatted string rather than a DateTime, so it cannot be compared or sorted
        /// as a date here.
        /// </summary>
        private string _addTime;
        /// <summary>打印时间</summary>
        public string AddTime { get { return _addTime; } set { _addTime = value; NotifyPropertyChanged("AddTime"); } }
    }
}
