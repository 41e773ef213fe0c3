/*
 * Holds one pie-chart legend entry: a label, the marker shape and colours, and the slice's value
 * with its share of the whole. Each property stores into its backing field and then calls
 * NotifyPropertyChanged with its own name as a string, so that string must still match the
 * property name after any rename.
 */
using System.Windows.Media;

namespace Valnetia.ViewModels.PurchaseSale.Report
{
    /// <summary>
    /// 饼图图例的一项
    /// </summary>
    public class DataChartPointViewModel : PropertyChangedBase
    {
        private string title;
        /// <summary>
        /// 名称
        /// </summary>
        public string Title
        {
            get { return title; }
            // The value is stored before the notification, so a handler that reads Title back
            // already sees the new text. There is no unchanged-value check, so assigning the same
            // title still notifies.
            set { title = value; NotifyPropertyChanged("Title"); }
        }

        private Geometry pointGeometry;
        /// <summary>
        /// 图例形状
        /// </summary>
        public Geometry PointGeometry
        {
            get { return pointGeometry; }
            set { pointGeometry = value; NotifyPropertyChanged("PointGeometry"); }
        }

        private Brush stroke;
        /// <summary>
        /// 边框颜色
        /// </summary>
        public Brush Stroke
        {
            get { return stroke; }
            set { stroke = value; NotifyPropertyChanged("Stroke"); }
        }

        private double strokeThickness;
        /// <summary>
        /// 边框粗细
        /// </summary>
        public double StrokeThickness
        {
            get { return strokeThickness; }
            set { strokeThickness = value; NotifyPropertyChanged("StrokeThickness"); }
        }

        private Brush fill;
        /// <summary>
        /// 填充颜色
        /// </summary>
        public Brush Fill
        {
            get { return fill; }
            set { fill = value; NotifyPropertyChanged("Fill"); }
        }

        /// <summary>
        /// Participation and DataValue are set separately. Nothing here derives the share from the
        /// value, so the code that fills the legend keeps the two in step.
        /// </summary>
        private double participation;
        /// <summary>
        /// 占比
        /// </summary>
        public double Participation
        {
            get { return participation; }
            set { participation = value; NotifyPropertyChanged("Participation"); }
        }

        private double dataValue;
        /// <summary>
        /// 数值
        /// </summary>
        public double DataValue
        {
            get { return dataValue; }
            set { dataValue = value; NotifyPropertyChanged("DataValue"); }
        }
    }
}
