/*
 * One printed trace code: its id, print code, anti-counterfeit number, origin, shelf life,
 * description and print time. Each is a notifying property for binding in the print detail list.
 */
namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 一张追溯码视图模型
    /// </summary>
    public class TrackPrintItemViewModel : PropertyChangedBase
    {
        private long _id;
        /// <summary>追溯码ID</summary>
        public long Id { get { return _id; } set { _id = value; NotifyPropertyChanged("Id"); } }

        private string _printCode;
        /// <summary>打印编码</summary>
        public string PrintCode { get { return _printCode; } set { _printCode = value; NotifyPropertyChanged("PrintCode"); } }

        private string _antiFakeNumber;
        /// <summary>防伪码</summary>
        public string AntiFakeNumber { get { return _antiFakeNumber; } set { _antiFakeNumber = value; NotifyPropertyChanged("AntiFakeNumber"); } }

        private string _productAddress;
        /// <summary>产地</summary>
        public string ProductAddress { get { return _productAddress; } set { _productAddress = value; NotifyPropertyChanged("ProductAddress"); } }

        /// <summary>
        /// Shelf life in months as a non-nullable int, so an unset value reads as 0. This differs
        /// from the nullable QualityExpiration in TrackTemplateViewModel.
        /// </summary>
        private int _qualityExpiration;
        /// <summary>保质期（月）</summary>
        public int QualityExpiration { get { return _qualityExpiration; } set { _qualityExpiration = value; NotifyPropertyChanged("QualityExpiration"); } }

        private string _description;
        /// <summary>描述</summary>
        public string Description { get { return _description; } set { _description = value; NotifyPropertyChanged("Description"); } }

        /// <summary>
        /// The print time is kept as a string, so any formatting happens before assignment, and
        /// nothing here parses or sorts it as a date.
        /// </summary>
        private string _addTime;
        /// <summary>打印时间</summary>
        public string AddTime { get { return _addTime; } set { _addTime = value; NotifyPropertyChanged("AddTime"); } }
    }
}
