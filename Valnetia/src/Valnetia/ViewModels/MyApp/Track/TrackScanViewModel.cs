/*
 * One scan event in the scan record list: the scan id, the enterprise, product and batch, the
 * anti-counterfeit number, where the code was scanned, and when it was printed and scanned.
 */
namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 一次扫码的记录视图模型
    /// </summary>
    public class TrackScanViewModel : PropertyChangedBase
    {
        private long _id;
        /// <summary>扫码ID</summary>
        public long Id { get { return _id; } set { _id = value; NotifyPropertyChanged("Id"); } }

        private string _enterpriseName;
        /// <summary>企业名称</summary>
        public string EnterpriseName { get { return _enterpriseName; } set { _enterpriseName = value; NotifyPropertyChanged("EnterpriseName"); } }

        private string _productName;
        /// <summary>产品名称</summary>
        public string ProductName { get { return _productName; } set { _productName = value; NotifyPropertyChanged("ProductName"); } }

        private string _productBatchNumber;
        /// <summary>产品批号</summary>
        public string ProductBatchNumber { get { return _productBatchNumber; } set { _productBatchNumber = value; NotifyPropertyChanged("ProductBatchNumber"); } }

        private string _antiFakeNumber;
        /// <summary>防伪码</summary>
        public string AntiFakeNumber { get { return _antiFakeNumber; } set { _antiFakeNumber = value; NotifyPropertyChanged("AntiFakeNumber"); } }

        /// <summary>
        /// The place of the scan is a single string, unlike the code and name pairs used for
        /// regions elsewhere.
        /// </summary>
        private string _scanAddress;
        /// <summary>扫码地区</summary>
        public string ScanAddress { get { return _scanAddress; } set { _scanAddress = value; NotifyPropertyChanged("ScanAddress"); } }

        /// <summary>
        /// PrintTime and AddTime are both preformatted strings: PrintTime is when the code was
        /// printed and AddTime is when it was scanned. Neither can be compared as a date here.
        /// </summary>
        private string _printTime;
        /// <summary>打印时间</summary>
        public string PrintTime { get { return _printTime; } set { _printTime = value; NotifyPropertyChanged("PrintTime"); } }

        private string _addTime;
        /// <summary>扫码时间</summary>
        public string AddTime { get { return _addTime; } set { _addTime = value; NotifyPropertyChanged("AddTime"); } }
    }
}
