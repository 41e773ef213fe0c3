// LiveCharts 的替身（stand-in）：图表数据的集合、数据点与映射，只有报表页、溯源页用到的成员。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LiveCharts.Definitions.Series;

namespace LiveCharts
{
    /// <summary>
    /// 图表数据集合
    /// </summary>
    public interface IChartValues : IList
    {
        /// <summary>
        /// 计算并记下序列的数据点
        /// </summary>
        void Initialize(ISeriesView seriesView);

        /// <summary>
        /// 序列的数据点
        /// </summary>
        IEnumerable<ChartPoint> GetPoints(ISeriesView seriesView);
    }

    /// <summary>
    /// 图表数据集合，值经 Charting 登记的映射变成数据点
    /// </summary>
    public class ChartValues<T> : ObservableCollection<T>, IChartValues
    {
        private List<ChartPoint> points = new List<ChartPoint>();

        public void Initialize(ISeriesView seriesView)
        {
            var mapper = Charting.GetMapper<T>();
            points = this.Select((value, index) => new ChartPoint
            {
                Key = index,
                X = mapper.GetX(value, index),
                Y = mapper.GetY(value),
                SeriesView = seriesView
            }).ToList();
        }

        public IEnumerable<ChartPoint> GetPoints(ISeriesView seriesView)
        {
            if (points.Count != Count)
            {
                Initialize(seriesView);
            }
            return points;
        }
    }

    /// <summary>
    /// 数据点
    /// </summary>
    public class ChartPoint
    {
        /// <summary>
        /// 在集合中的序号
        /// </summary>
        public int Key { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        /// <summary>
        /// 占比（饼图：占同一位置所有序列之和）
        /// </summary>
        public double Participation { get; set; }

        /// <summary>
        /// 所属序列
        /// </summary>
        public ISeriesView SeriesView { get; set; }
    }

    /// <summary>
    /// 序列集合
    /// </summary>
    public class SeriesCollection : ObservableCollection<ISeriesView>
    {
    }

    /// <summary>
    /// 图例位置
    /// </summary>
    public enum LegendLocation
    {
        None,
        Bottom,
        Right
    }

    /// <summary>
    /// 图表更新后的事件
    /// </summary>
    public delegate void UpdaterTickHandler(object sender);

    /// <summary>
    /// 类型到数据点的映射登记
    /// </summary>
    public static class Charting
    {
        private static readonly Dictionary<Type, object> mappers = new Dictionary<Type, object>();

        /// <summary>
        /// 登记类型 T 的映射
        /// </summary>
        public static void For<T>(CartesianMapper<T> config)
        {
            lock (mappers)
            {
                mappers[typeof(T)] = config;
            }
        }

        /// <summary>
        /// 类型 T 的映射：登记过的，或者数值与 ObservableValue 的默认映射（X 为序号）
        /// </summary>
        public static CartesianMapper<T> GetMapper<T>()
        {
            lock (mappers)
            {
                object mapper;
                if (mappers.TryGetValue(typeof(T), out mapper))
                {
                    return (CartesianMapper<T>) mapper;
                }
            }
            if (typeof(T) == typeof(Defaults.ObservableValue))
            {
                return new CartesianMapper<T>().X((value, index) => index).Y(value => ((Defaults.ObservableValue) (object) value).Value);
            }
            if (typeof(IConvertible).IsAssignableFrom(typeof(T)))
            {
                return new CartesianMapper<T>().X((value, index) => index).Y(value => Convert.ToDouble(value));
            }
            // LiveCharts itself throws a LiveChartsException in this case, not an
            // InvalidOperationException.
            throw new InvalidOperationException("没有为 " + typeof(T).FullName + " 登记映射，请先调用 Charting.For");
        }
    }

    /// <summary>
    /// 直角坐标映射
    /// </summary>
    public class CartesianMapper<T>
    {
        private Func<T, int, double> x = (value, index) => index;
        private Func<T, double> y = value => 0;

        public CartesianMapper<T> X(Func<T, double> predicate)
        {
            x = (value, index) => predicate(value);
            return this;
        }

        public CartesianMapper<T> X(Func<T, int, double> predicate)
        {
            x = predicate;
            return this;
        }

        public CartesianMapper<T> Y(Func<T, double> predicate)
        {
            y = predicate;
            return this;
        }

        internal double GetX(T value, int index)
        {
            return x(value, index);
        }

        internal double GetY(T value)
        {
            return y(value);
        }
    }
}

namespace LiveCharts.Configurations
{
    /// <summary>
    /// 映射的入口
    /// </summary>
    public static class Mappers
    {
        public static CartesianMapper<T> Xy<T>()
        {
            return new CartesianMapper<T>();
        }
    }
}

namespace LiveCharts.Defaults
{
    /// <summary>
    /// 数值
    /// </summary>
    public class ObservableValue
    {
        public ObservableValue(double value)
        {
            Value = value;
        }

        /// <summary>
        /// Value is read-only here and raises no change notice, unlike LiveCharts' ObservableValue,
        /// whose Value can be set and updates the chart.
        /// </summary>
        public double Value { get; }
    }
}

namespace LiveCharts.Definitions.Series
{
    /// <summary>
    /// 序列
    /// </summary>
    public interface ISeriesView
    {
        string Title { get; }

        IChartValues ActualValues { get; }
    }

    /// <summary>
    /// 堆叠面积序列
    /// </summary>
    public interface IStackedAreaSeriesView : ISeriesView
    {
    }

    /// <summary>
    /// 纵向堆叠面积序列
    /// </summary>
    public interface IVerticalStackedAreaSeriesView : ISeriesView
    {
    }
}
