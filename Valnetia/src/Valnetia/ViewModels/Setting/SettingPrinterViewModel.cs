/*
 * Printer settings form: the local printers to choose from, the names picked for the receipt and
 * label printers, label and receipt paper widths, copy count, margins, and switches for which
 * header fields to print and whether to print after saving. Each property is a field whose setter
 * stores the value and calls NotifyPropertyChanged with its name. The chosen printer names are
 * kept apart from SmallPrinters, so a name need not match any item in the list, and replacing the
 * list leaves both names as they were.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Setting
{
    /// <summary>
    /// 打印设置视图模型
    /// </summary>
    public class SettingPrinterViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Starts empty, not null; the setter swaps in the whole collection and accepts null.
        /// </summary>
        private ObservableCollection<PrinterViewModel> smallPrinters = new ObservableCollection<PrinterViewModel>();
        private string smallPrinterName;
        private string markPrinterName;
        /// <summary>
        /// markPrinterSize and smallPrinterType start at 0, which is not one of the 58, 80 or 110
        /// widths listed for the receipt, and no setter limits the value to that set.
        /// </summary>
        private int markPrinterSize;
        private int smallPrinterType;
        /// <summary>
        /// Starts at 1 copy; the setter takes 0 or a negative count without checking.
        /// </summary>
        private int smallPrinterCount = 1;
        /// <summary>
        /// Margins are held as strings, so the text is stored as typed and is neither parsed nor
        /// range-checked in this class; both start null.
        /// </summary>
        private string smallLeftMargin;
        private string smallTopMargin;
        /// <summary>
        /// The six print switches start false and are independent: setting one changes none of the
        /// others.
        /// </summary>
        private bool isSmallPrintCompanyName;
        private bool isSmallPrintContact;
        private bool isSmallPrintPhone;
        private bool isSmallPrintAddress;
        private bool isSmallPrintOrderRemark;
        private bool isSmallSaveAndAutoPrint;

        /// <summary>
        /// 本机打印机
        /// </summary>
        public ObservableCollection<PrinterViewModel> SmallPrinters
        {
            get { return smallPrinters; }
            set { smallPrinters = value; NotifyPropertyChanged("SmallPrinters"); }
        }

        /// <summary>
        /// 小票打印机
        /// </summary>
        public string SmallPrinterName
        {
            get { return smallPrinterName; }
            set { smallPrinterName = value; NotifyPropertyChanged("SmallPrinterName"); }
        }

        /// <summary>
        /// 标签打印机
        /// </summary>
        public string MarkPrinterName
        {
            get { return markPrinterName; }
            set { markPrinterName = value; NotifyPropertyChanged("MarkPrinterName"); }
        }

        /// <summary>
        /// 标签纸宽
        /// </summary>
        public int MarkPrinterSize
        {
            get { return markPrinterSize; }
            set { markPrinterSize = value; NotifyPropertyChanged("MarkPrinterSize"); }
        }

        /// <summary>
        /// 小票纸宽（58/80/110）
        /// </summary>
        public int SmallPrinterType
        {
            get { return smallPrinterType; }
            set { smallPrinterType = value; NotifyPropertyChanged("SmallPrinterType"); }
        }

        /// <summary>
        /// 打印份数
        /// </summary>
        public int SmallPrinterCount
        {
            get { return smallPrinterCount; }
            set { smallPrinterCount = value; NotifyPropertyChanged("SmallPrinterCount"); }
        }

        /// <summary>
        /// 左边距
        /// </summary>
        public string SmallLeftMargin
        {
            get { return smallLeftMargin; }
            set { smallLeftMargin = value; NotifyPropertyChanged("SmallLeftMargin"); }
        }

        /// <summary>
        /// 上边距
        /// </summary>
        public string SmallTopMargin
        {
            get { return smallTopMargin; }
            set { smallTopMargin = value; NotifyPropertyChanged("SmallTopMargin"); }
        }

        /// <summary>
        /// 打印公司名称
        /// </summary>
        public bool IsSmallPrintCompanyName
        {
            get { return isSmallPrintCompanyName; }
            set { isSmallPrintCompanyName = value; NotifyPropertyChanged("IsSmallPrintCompanyName"); }
        }

        /// <summary>
        /// 打印联系人
        /// </summary>
        public bool IsSmallPrintContact
        {
            get { return isSmallPrintContact; }
            set { isSmallPrintContact = value; NotifyPropertyChanged("IsSmallPrintContact"); }
        }

        /// <summary>
        /// 打印联系电话
        /// </summary>
        public bool IsSmallPrintPhone
        {
            get { return isSmallPrintPhone; }
            set { isSmallPrintPhone = value; NotifyPropertyChanged("IsSmallPrintPhone"); }
        }

        /// <summary>
        /// 打印公司地址
        /// </summary>
        public bool IsSmallPrintAddress
        {
            get { return isSmallPrintAddress; }
            set { isSmallPrintAddress = value; NotifyPropertyChanged("IsSmallPrintAddress"); }
        }

        /// <summary>
        /// 打印订单备注
        /// </summary>
        public bool IsSmallPrintOrderRemark
        {
            get { return isSmallPrintOrderRemark; }
            set { isSmallPrintOrderRemark = value; NotifyPropertyChanged("IsSmallPrintOrderRemark"); }
        }

        /// <summary>
        /// 保存后自动打印
        /// </summary>
        public bool IsSmallSaveAndAutoPrint
        {
            get { return isSmallSaveAndAutoPrint; }
            set { isSmallSaveAndAutoPrint = value; NotifyPropertyChanged("IsSmallSaveAndAutoPrint"); }
        }
    }
}
