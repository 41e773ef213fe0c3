// LiveCharts.Wpf 的替身（stand-in）：饼图、直角坐标图与序列，只有报表页、溯源页用到的成员；图表是持有序列的普通控件，序列变化后算出数据点并发出 UpdaterTick。
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using LiveCharts.Definitions.Series;

namespace LiveCharts.Wpf
{
    /// <summary>
    /// 图表基类：持有序列
    /// </summary>
    public abstract class Chart : Control
    {
        public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register("Series",
            typeof(SeriesCollection), typeof(Chart), new PropertyMetadata(null, OnSeriesChanged));

        public static readonly DependencyProperty LegendLocationProperty = DependencyProperty.Register("LegendLocation",
            typeof(LegendLocation), typeof(Chart), new PropertyMetadata(LegendLocation.None));

        private bool updateQueued;

        /// <summary>
        /// 序列
        /// </summary>
        public SeriesCollection Series
        {
            get { return (SeriesCollection) GetValue(SeriesProperty); }
            set { SetValue(SeriesProperty, value); }
        }

        /// <summary>
        /// 图例位置
        /// </summary>
        public LegendLocation LegendLocation
        {
            get { return (LegendLocation) GetValue(LegendLocationProperty); }
            set { SetValue(LegendLocationProperty, value); }
        }

        /// <summary>
        /// 参与绘制的序列
        /// </summary>
        public IEnumerable<ISeriesView> ActualSeries
        {
            get { return Series ?? Enumerable.Empty<ISeriesView>(); }
        }

        /// <summary>
        /// 数据点算好之后
        /// </summary>
        public event UpdaterTickHandler UpdaterTick;

        private static void OnSeriesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var chart = (Chart) d;
            var oldSeries = e.OldValue as SeriesCollection;
            if (oldSeries != null)
            {
                oldSeries.CollectionChanged -= chart.Series_CollectionChanged;
            }
            var newSeries = e.NewValue as SeriesCollection;
            if (newSeries != null)
            {
                newSeries.CollectionChanged += chart.Series_CollectionChanged;
            }
            chart.QueueUpdate();
        }

        /// <summary>
        /// In this stub only adding, removing or replacing whole series queues an update, and edits
        /// inside a ChartValues are not watched. LiveCharts, by contrast, redraws when a series'
        /// values change.
        /// </summary>
        private void Series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            QueueUpdate();
        }

        /// <summary>
        /// 同一轮里多次变化只更新一次
        /// </summary>
        private void QueueUpdate()
        {
            if (updateQueued)
            {
                return;
            }
            updateQueued = true;
            // The queued work only builds points, lets PieChart set Participation and raises
            // UpdaterTick. This stub draws nothing, unlike LiveCharts, whose charts render their
            // series.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                updateQueued = false;
                var series = ActualSeries.ToList();
                foreach (var seriesView in series.Where(x => x.ActualValues != null))
                {
                    seriesView.ActualValues.Initialize(seriesView);
                }
                OnPointsInitialized(series);
                UpdaterTick?.Invoke(this);
            }));
        }

        /// <summary>
        /// 数据点算好后各图表的调整
        /// </summary>
        protected virtual void OnPointsInitialized(IList<ISeriesView> series)
        {
        }
    }

    /// <summary>
    /// 饼图：每个数据点的占比按同一位置所有序列之和计算
    /// </summary>
    public class PieChart : Chart
    {
        protected override void OnPointsInitialized(IList<ISeriesView> series)
        {
            var points = series.Where(x => x.ActualValues != null).SelectMany(x => x.ActualValues.GetPoints(x)).ToList();
            foreach (var group in points.GroupBy(x => x.Key))
            {
                var sum = group.Where(x => x.Y > 0).Sum(x => x.Y);
                foreach (var point in group)
                {
                    point.Participation = sum == 0 || point.Y < 0 ? 0 : point.Y / sum;
                }
            }
        }
    }

    /// <summary>
    /// 直角坐标图（折线、柱状）
    /// </summary>
    public class CartesianChart : Chart
    {
    }

    /// <summary>
    /// 有点前景色的序列
    /// </summary>
    public interface IFondeable
    {
        Brush PointForeground { get; }
    }

    /// <summary>
    /// 序列
    /// </summary>
    public abstract class Series : ISeriesView
    {
        /// <summary>
        /// Series is a plain class in this stub, so its properties are not dependency properties
        /// and changing one later does not refresh the chart. In LiveCharts.Wpf, Series is a
        /// FrameworkElement.
        /// </summary>
        public string Title { get; set; }

        public IChartValues Values { get; set; }

        public IChartValues ActualValues
        {
            get { return Values; }
        }

        public Brush Fill { get; set; }

        public Brush Stroke { get; set; }

        public double StrokeThickness { get; set; }

        /// <summary>
        /// 点的形状
        /// </summary>
        public Geometry PointGeometry { get; set; }

        /// <summary>
        /// 是否显示数据标签
        /// </summary>
        public bool DataLabels { get; set; }

        /// <summary>
        /// 数据标签的文字
        /// </summary>
        public Func<ChartPoint, string> LabelPoint { get; set; }
    }

    /// <summary>
    /// 饼图序列
    /// </summary>
    public class PieSeries : Series
    {
    }

    /// <summary>
    /// 折线序列
    /// </summary>
    public class LineSeries : Series, IFondeable
    {
        public Brush PointForeground { get; set; }
    }

    /// <summary>
    /// 柱状序列
    /// </summary>
    public class ColumnSeries : Series
    {
    }

    /// <summary>
    /// 图例中一个序列的样子
    /// </summary>
    public class SeriesViewModel
    {
        public string Title { get; set; }

        public Brush Stroke { get; set; }

        public double StrokeThickness { get; set; }

        public Brush Fill { get; set; }

        public Geometry PointGeometry { get; set; }
    }
}
