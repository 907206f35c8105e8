// Stand-in for LiveCharts 0.x: the chart data (series of values) and a plain chart control that
// holds its series and axes and draws each value as a bar; it is not the library's renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LiveCharts
{
    public interface ISeriesView
    {
        string Title { get; set; }

        IChartValues Values { get; set; }
    }

    public interface IChartValues : IEnumerable
    {
    }

    public class ChartValues<T> : ObservableCollection<T>, IChartValues
    {
    }

    public class SeriesCollection : ObservableCollection<ISeriesView>
    {
    }

    /// <summary>
    /// One value of a series as the chart places it.
    /// </summary>
    public class ChartPoint
    {
        public double X { get; set; }

        public double Y { get; set; }

        public object Instance { get; set; }
    }
}

namespace LiveCharts.Defaults
{
    public class ObservableValue : INotifyPropertyChanged
    {
        private double value;

        public double Value
        {
            get => value;
            set
            {
                this.value = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

namespace LiveCharts.Wpf
{
    /// <summary>
    /// A plain class with plain properties, so none of them can take a binding; in LiveCharts.Wpf,
    /// ColumnSeries is a FrameworkElement whose Title, Values, LabelPoint and DataLabels are
    /// dependency properties.
    /// </summary>
    public class ColumnSeries : ISeriesView
    {
        public string Title { get; set; }

        public IChartValues Values { get; set; }

        public Func<ChartPoint, string> LabelPoint { get; set; }

        public bool DataLabels { get; set; }
    }

    public class Axis : FrameworkElement
    {
        public static readonly DependencyProperty LabelsProperty = DependencyProperty.Register(nameof(Labels), typeof(IList<string>), typeof(Axis));

        public static readonly DependencyProperty LabelFormatterProperty = DependencyProperty.Register(nameof(LabelFormatter), typeof(Func<double, string>), typeof(Axis));

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(nameof(Title), typeof(string), typeof(Axis));

        public IList<string> Labels { get => (IList<string>)GetValue(LabelsProperty); set => SetValue(LabelsProperty, value); }

        public Func<double, string> LabelFormatter { get => (Func<double, string>)GetValue(LabelFormatterProperty); set => SetValue(LabelFormatterProperty, value); }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    }

    public class CartesianChart : Control
    {
        public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register(
            nameof(Series), typeof(SeriesCollection), typeof(CartesianChart), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public CartesianChart()
        {
            AxisX = new ObservableCollection<Axis>();
            AxisY = new ObservableCollection<Axis>();
            AxisX.CollectionChanged += (s, e) => ShareDataContext();
            AxisY.CollectionChanged += (s, e) => ShareDataContext();
            DataContextChanged += (s, e) => ShareDataContext();
        }

        /// <summary>
        /// The axes are no children of the chart: they take its DataContext, so their bindings resolve.
        /// </summary>
        private void ShareDataContext()
        {
            foreach (var axis in AxisX.Concat(AxisY)) axis.DataContext = DataContext;
        }

        public SeriesCollection Series { get => (SeriesCollection)GetValue(SeriesProperty); set => SetValue(SeriesProperty, value); }

        public ObservableCollection<Axis> AxisX { get; }

        public ObservableCollection<Axis> AxisY { get; }

        private static double ValueOf(object item) => item is Defaults.ObservableValue o ? o.Value : Convert.ToDouble(item, CultureInfo.InvariantCulture);

        /// <summary>
        /// Each value of the first series is a bar, labelled below by the X axis labels.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // Only the first ColumnSeries is drawn, and bars are scaled to the largest value or 1,
            // whichever is greater; Title, LabelPoint, DataLabels, AxisY and LabelFormatter are
            // ignored, where LiveCharts draws every series with its data labels and formatted
            // axes.
            var series = Series?.OfType<ColumnSeries>().FirstOrDefault();
            var values = series?.Values?.Cast<object>().Select(ValueOf).ToList();
            if (values == null || values.Count == 0 || ActualWidth <= 0 || ActualHeight <= 20) return;
            double max = Math.Max(values.Max(), 1), width = ActualWidth / values.Count, height = ActualHeight - 20;
            var labels = AxisX.FirstOrDefault()?.Labels;
            var typeface = new Typeface("Segoe UI");
            double dpi = VisualTreeHelper.GetDpi(this).PixelsPerDip;
            for (int i = 0; i < values.Count; i++)
            {
                double bar = values[i] / max * height;
                drawingContext.DrawRectangle(Brushes.SteelBlue, null, new Rect(i * width + width * 0.1, height - bar, width * 0.8, bar));
                string label = labels != null && i < labels.Count ? labels[i] : (i + 1).ToString();
                drawingContext.DrawText(new FormattedText(label, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, 11, Brushes.Black, dpi), new Point(i * width + width * 0.1, height + 2));
            }
        }
    }
}
