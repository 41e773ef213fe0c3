/*
 * Holds the choices made in the print dialog for the profit statistics report: the selected
 * printer id, the number of copies, the printer kind and the list of local printers to pick from.
 * Each scalar setter stores its value and then notifies with the property name.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.PurchaseSale.Profit
{
    /// <summary>
    /// 利润统计报表打印对话框视图模型
    /// </summary>
    public class ProfitStatisticsPrintViewModel : PropertyChangedBase
    {
        private string printerId;
        /// <summary>
        /// 选中的打印机
        /// </summary>
        public string PrinterId
        {
            get { return printerId; }
            set { printerId = value; NotifyPropertyChanged("PrinterId"); }
        }

        /// <summary>
        /// Starts at one copy; the setter accepts zero or negative values unchanged.
        /// </summary>
        private int printCount = 1;
        /// <summary>
        /// 打印张数
        /// </summary>
        public int PrintCount
        {
            get { return printCount; }
            set { printCount = value; NotifyPropertyChanged("PrintCount"); }
        }

        /// <summary>
        /// Left uninitialised, so it holds the enum's first member, Printer80MM, until it is set.
        /// </summary>
        private PrinterTypeEnum printerType;
        /// <summary>
        /// 打印机类型
        /// </summary>
        public PrinterTypeEnum PrinterType
        {
            get { return printerType; }
            set { printerType = value; NotifyPropertyChanged("PrinterType"); }
        }

        /// <summary>
        /// 本机打印机
        /// </summary>
        public ObservableCollection<PrinterViewModel> Printers { get; set; } = new ObservableCollection<PrinterViewModel>();

        /// <summary>
        /// 打印机类型
        /// </summary>
        public enum PrinterTypeEnum
        {
            /// <summary>
            /// 80MM小票打印机
            /// </summary>
            Printer80MM,

            /// <summary>
            /// A4报表打印机
            /// </summary>
            ProfitStatisticsPrinter
        }
    }
}
