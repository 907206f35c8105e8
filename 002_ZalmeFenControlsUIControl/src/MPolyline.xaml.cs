/*
 * Draws a line chart of several value series on a canvas: a framed plot area with a dashed grid,
 * value labels on the left, category labels below, a dot per point with a hover tooltip, and a
 * legend in the title panel. Assigning a new SeriesList while the control is visible starts the
 * redraw. Empty data goes to Init, which paints a placeholder grid; otherwise both panels are
 * cleared and DrawChart rebuilds everything. DrawChart stores the plot's value range and height in
 * fields that the hover handler later reads to turn a dot's position back into a value. Drawing
 * errors are shown in a message box instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// MPolyline.xaml 的交互逻辑
    /// </summary>
    public partial class MPolyline : UserControl
    {
        /// <summary>
        /// Left and top margins, in pixels, of the plot frame inside the canvas. The frame also
        /// keeps 20 px free on the right and a bottom margin equal to rectangleTop.
        /// </summary>
        private double rectangleLeft = 30;
        private double rectangleTop = 30;
        /// <summary>
        /// These hold the value range and height of the plot area from the last DrawChart.
        /// Ellipse_MouseEnter reads them to map a dot's y position back to a value, so they stay 0
        /// until a chart with data has been drawn.
        /// </summary>
        double newMaxValue = 0;
        double newMinValue = 0;
        double rectangleWidth = 0;
        double rectangleHeight = 0;
        public MPolyline()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Value step between neighbouring horizontal grid lines and between the left labels;
        /// through that it also sets how many rows DrawChart draws. Defaults to 10.
        /// </summary>
        public double Separator
        {
            get { return (double)GetValue(SeparatorProperty); }
            set { SetValue(SeparatorProperty, value); }
        }
        public static readonly DependencyProperty SeparatorProperty =
            DependencyProperty.RegisterAttached("Separator", typeof(double), typeof(MPolyline),
                new PropertyMetadata(10.0));

        /// <summary>
        /// Only every XLabelsStep-th category label is drawn, counted from index 0, and the default
        /// of 1 draws all. A value of 0 makes the modulo in DrawChart throw, and the error is shown
        /// in a message box.
        /// </summary>
        public int XLabelsStep
        {
            get { return (int)GetValue(XLabelsStepProperty); }
            set { SetValue(XLabelsStepProperty, value); }
        }
        public static readonly DependencyProperty XLabelsStepProperty =
            DependencyProperty.RegisterAttached("XLabelsStep", typeof(int), typeof(MPolyline),
                new PropertyMetadata(1));

        /// <summary>
        /// Category labels under the plot. DrawChart uses their count, not the point count, to
        /// space points horizontally, and draws nothing unless at least two are set.
        /// </summary>
        public ObservableCollection<string> LineXLabels
        {
            get { return (ObservableCollection<string>)GetValue(LineXLabelsProperty); }
            set { SetValue(LineXLabelsProperty, value); }
        }
        public static readonly DependencyProperty LineXLabelsProperty =
            DependencyProperty.RegisterAttached("LineXLabels", typeof(ObservableCollection<string>), typeof(MPolyline),
                new FrameworkPropertyMetadata(null, null));

        /// <summary>
        /// Only this series' Foreground, StartIndex and point count are used, to build a highlight
        /// overlay; its own values are never plotted.
        /// </summary>
        public LineSeries HighLightSeries
        {
            get { return (LineSeries)GetValue(HighLightSeriesProperty); }
            set { SetValue(HighLightSeriesProperty, value); }
        }
        public static readonly DependencyProperty HighLightSeriesProperty =
            DependencyProperty.RegisterAttached("HighLightSeries", typeof(LineSeries), typeof(MPolyline),
                new FrameworkPropertyMetadata(null, null));


        /// <summary>
        /// Only assigning a new collection runs OnSeriesListChanged. Adding or removing items in
        /// the same collection, or changing their points, redraws nothing.
        /// </summary>
        public ObservableCollection<LineSeries> SeriesList
        {
            get { return (ObservableCollection<LineSeries>)GetValue(SeriesListProperty); }
            set { SetValue(SeriesListProperty, value); }
        }
        public static readonly DependencyProperty SeriesListProperty =
            DependencyProperty.RegisterAttached("SeriesList", typeof(ObservableCollection<LineSeries>), typeof(MPolyline),
                new FrameworkPropertyMetadata(OnSeriesListChanged));

        /// <summary>
        /// Redraws only when the control is visible at assignment time. A null value returns at
        /// once and leaves the old drawing in place.
        /// </summary>
        private static void OnSeriesListChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null) return;

            MPolyline mPolyline = (MPolyline)obj;
            if (mPolyline != null)
            {
                if (mPolyline.IsVisible)
                {
                    ObservableCollection<LineSeries> lineSeries = e.NewValue as ObservableCollection<LineSeries>;
                    // Empty input, or series that all hold no points, shows the placeholder chart
                    // because Max() and Min() would throw on an empty sequence.
                    if (lineSeries == null || lineSeries.Count == 0)
                    {
                        mPolyline.Init();
                    }
                    else if (lineSeries.All(s => s.Points.Count == 0))
                    {
                        mPolyline.Init();
                    }
                    else
                    {
                        // DrawChart adds to both panels without clearing them, so they are emptied
                        // here first; Init clears them itself.
                        mPolyline.title.Children.Clear();
                        mPolyline.canvas.Children.Clear();
                        mPolyline.DrawChart(lineSeries);
                    }
                }
            }
        }
        /// <summary>
        /// Draws the full chart. At least one series must hold a point, since Max() and Min()
        /// throw on empty sequences; empty series are skipped for the range.
        /// </summary>
        void DrawChart(ObservableCollection<LineSeries> lineSeries)
        {
            try
            {
                // The range starts from the first series that has points, then widens over every
                // non-empty series. Example: values {40, 70} and {55, 100} give minValue 40 and
                // maxValue 100.
                LineSeries firstSeries = lineSeries.First(s => s.Points.Count > 0);
                double maxValue = firstSeries.Points.Max();
                double minValue = firstSeries.Points.Min();
                if (lineSeries.Count > 1)
                {
                    foreach (LineSeries ln in lineSeries)
                    {
                        if (ln.Points.Count == 0)
                            continue;
                        if (maxValue < ln.Points.Max())
                            maxValue = ln.Points.Max();
                        if (minValue > ln.Points.Min())
                            minValue = ln.Points.Min();
                    }
                }

                // Number of grid rows is the range divided by Separator, plus one, and at least 3.
                // Example: a range of 100 − 40 = 60 with Separator 10 gives 7 rows, while a range
                // of 5 gives 1 and is raised to 3.
                int count = (int)((maxValue - minValue) / Separator) + 1;
                if (count < 3)
                    count = 3;
                double canvasWidth = this.ActualWidth;
                double canvasHeight = this.ActualHeight;
                // With no size yet, or fewer than two category labels, nothing is drawn. Because
                // the caller has already cleared both panels, the chart is left blank.
                if (canvasWidth == 0 || canvasHeight == 0 || LineXLabels == null || LineXLabels.Count <= 1)
                    return;
                canvas.Width = canvasWidth;
                canvas.Height = canvasHeight;
                Rectangle rectangle = new Rectangle();
                Canvas.SetLeft(rectangle, rectangleLeft);
                Canvas.SetTop(rectangle, rectangleTop);
                // Frame size follows the control size: a 400 × 300 control gives a 350 × 240 frame
                // at (30, 30).
                rectangle.Width = canvasWidth - (rectangleLeft + 20);
                rectangle.Height = canvasHeight - rectangleTop * 2;
                rectangle.Stroke = new SolidColorBrush(Color.FromRgb(251, 252, 254));
                rectangle.StrokeThickness = 2;
                canvas.Children.Add(rectangle);
                rectangleWidth = rectangle.Width;
                rectangleHeight = rectangle.Height;

                // Rows split the frame height evenly, and count − 1 dashed lines mark the inner
                // row borders while the frame supplies the top and bottom. Example: 240 / 7 ≈ 34.3
                // px per row, with 6 lines.
                double heightXSeparator = rectangle.Height / (count * 1.0);
                for (int i = 0; i < count - 1; i++)
                {
                    Polyline polyline = new Polyline();
                    polyline.Points.Add(new Point(rectangleLeft, rectangleTop + heightXSeparator * (i + 1)));
                    polyline.Points.Add(new Point(rectangleLeft + rectangle.Width, rectangleTop + heightXSeparator * (i + 1)));
                    polyline.Stroke = new SolidColorBrush(Color.FromRgb(251, 252, 254));
                    polyline.StrokeThickness = 2;
                    polyline.StrokeDashArray = new DoubleCollection() { 5, 3 };
                    canvas.Children.Add(polyline);
                }
                newMaxValue = maxValue;
                newMinValue = minValue;
                // count + 1 labels run from maxValue down by Separator, one per row border, each
                // centred on its line by a 40 px grid placed 20 px above it. The last label's
                // value becomes newMinValue, the value at the frame bottom, which can lie below
                // the data minimum. Example: max 100, Separator 10 and 7 rows give labels 100 down
                // to 30 and newMinValue 30, although the data minimum is 40.
                for (int i = 0; i < count + 1; i++)
                {
                    Grid grid = new Grid();
                    Canvas.SetLeft(grid, rectangleLeft - 100);
                    Canvas.SetTop(grid, rectangleTop - 20 + heightXSeparator * i);
                    grid.Width = 100;
                    grid.Height = 40;
                    Label lbltext = new Label();
                    lbltext.Foreground = new SolidColorBrush(Color.FromRgb(173, 177, 180));
                    lbltext.Content = string.Format("{0}", maxValue - Separator * i);
                    lbltext.VerticalAlignment = VerticalAlignment.Center;
                    lbltext.HorizontalAlignment = HorizontalAlignment.Right;
                    grid.Children.Add(lbltext);
                    canvas.Children.Add(grid);
                    if (i == count)
                    {
                        newMinValue = maxValue - Separator * i;
                    }

                }


                int XLabelCount = 6;
                bool hasXlabelVal = false;
                if (LineXLabels != null && LineXLabels.Count != 0)
                {
                    // Labels mark the borders between horizontal steps, so n labels give n − 1
                    // steps. Example: 5 labels over a 350 px frame give widthXSeparator 87.5.
                    XLabelCount = LineXLabels.Count - 1;
                    hasXlabelVal = true;
                }
                else
                {
                    XLabelCount = lineSeries[0].Points.Count - 1;
                }
                if (XLabelCount <= 0)
                    XLabelCount = 1;
                double widthXSeparator = rectangle.Width / (XLabelCount * 1.0);
                // Vertical dashed lines go at each step border except the frame edges, which makes
                // XLabelCount − 1 lines.
                for (int i = 0; i < XLabelCount - 1; i++)
                {
                    Polyline polyline = new Polyline();
                    polyline.Points.Add(new Point(rectangleLeft + widthXSeparator * (i + 1), rectangleTop));
                    polyline.Points.Add(new Point(rectangleLeft + widthXSeparator * (i + 1), rectangleTop + rectangle.Height));
                    polyline.Stroke = new SolidColorBrush(Color.FromRgb(251, 252, 254));
                    polyline.StrokeThickness = 2;
                    polyline.StrokeDashArray = new DoubleCollection() { 5, 3 };
                    canvas.Children.Add(polyline);
                }

                if (hasXlabelVal)
                {
                    // i runs from 0 to LineXLabels.Count − 1, so the label index always stays
                    // inside the list.
                    for (int i = 0; i < XLabelCount + 1; i++)
                    {
                        if(i%XLabelsStep != 0) { continue; }
                        Label labelLAdsaf = new Label();
                        // Each label starts 70 px left of the frame with width 87 +
                        // i·widthXSeparator and right-aligned text. Its text therefore ends at
                        // rectangleLeft + 17 + i·widthXSeparator, 17 px right of grid line i.
                        Canvas.SetLeft(labelLAdsaf, rectangleLeft - 70);
                        Canvas.SetTop(labelLAdsaf, rectangleTop + rectangle.Height);
                        labelLAdsaf.Foreground = new SolidColorBrush(Color.FromRgb(173, 177, 180));
                        if (i < LineXLabels.Count)
                        {
                            labelLAdsaf.Content = string.Format("{0}", LineXLabels[i]);
                        }
                        else
                        {
                            labelLAdsaf.Content = "0.0";
                        }

                        labelLAdsaf.Content = string.Format("{0}", LineXLabels[i]);
                        labelLAdsaf.HorizontalContentAlignment = HorizontalAlignment.Right;
                        labelLAdsaf.Width = 87 + widthXSeparator * i;
                        canvas.Children.Add(labelLAdsaf);
                    }
                }

                foreach (LineSeries ls in lineSeries)
                {
                    Polyline polyline = new Polyline();
                    polyline.Stroke = ls.Foreground;
                    polyline.StrokeThickness = 1;
                    polyline.StrokeStartLineCap = PenLineCap.Round;
                    polyline.StrokeEndLineCap = PenLineCap.Round;
                    polyline.StrokeLineJoin = PenLineJoin.Round;
                    int i = 0;
                    foreach (double d in ls.Points)
                    {
                        // Maps a value linearly from newMaxValue at the frame top to newMinValue
                        // at its bottom, with point i at x = rectangleLeft + i·widthXSeparator, so
                        // points beyond the label count fall right of the frame. Example: range
                        // 100 to 30, height 240 and value 65 give y = 35 / 70 · 240 + 30 = 150.
                        double heightValue = (newMaxValue - d) / (newMaxValue - newMinValue) * rectangle.Height + rectangleTop;
                        polyline.Points.Add(new Point(rectangleLeft + widthXSeparator * i, heightValue));
                        i++;
                    }
                    canvas.Children.Add(polyline);


                    int num = 0;
                    // This runs inside the per-series loop, so each series gets its own overlay.
                    // It copies that series' screen points from HighLightSeries.StartIndex, takes
                    // at most as many points as HighLightSeries holds, and never takes the series'
                    // last point. Example: StartIndex 2 with 3 highlight points copies points 2, 3
                    // and 4 of an 8-point series, but only 2 and 3 of a 5-point series.
                    if (HighLightSeries != null && HighLightSeries.Points.Count != 0)
                    {
                        Polyline hpolyline = new Polyline();
                        for (int j = HighLightSeries.StartIndex; j < polyline.Points.Count; j++)
                        {
                            if ((j + 1) < polyline.Points.Count)
                            {
                                num++;
                                hpolyline.Stroke = HighLightSeries.Foreground;
                                hpolyline.StrokeThickness = 1;
                                hpolyline.StrokeStartLineCap = PenLineCap.Round;
                                hpolyline.StrokeEndLineCap = PenLineCap.Round;
                                hpolyline.StrokeLineJoin = PenLineJoin.Round;
                                hpolyline.Points.Add(new Point(polyline.Points[j].X, polyline.Points[j].Y));
                                if (num == (HighLightSeries.Points.Count))
                                {
                                    break;
                                }

                            }
                        }
                        // The overlay is added after the series line, so it draws on top. If no
                        // point was copied it is still added, empty and without a stroke.
                        canvas.Children.Add(hpolyline);
                    }

                    // A 5 px dot is centred on each point; its hover handlers show and remove the
                    // value tooltip.
                    for (int j = 0; j < polyline.Points.Count; j++)
                    {
                        Ellipse ellipse = new Ellipse();
                        ellipse.Fill = ls.Foreground;
                        ellipse.Width = 5;
                        ellipse.Height = 5;
                        Canvas.SetLeft(ellipse, polyline.Points[j].X - 0.5 * ellipse.Width);
                        Canvas.SetTop(ellipse, polyline.Points[j].Y - 0.5 * ellipse.Height);
                        ellipse.MouseEnter += Ellipse_MouseEnter;
                        ellipse.MouseLeave += Ellipse_MouseLeave;
                        canvas.Children.Add(ellipse);
                    }

                    // Legend entry: a 10 px line in the series brush followed by its title,
                    // appended to the title panel in series order.
                    Line line = new Line();
                    line.Stroke = ls.Foreground;
                    line.X1 = 0;
                    line.Y1 = 0;
                    line.X2 = 10;
                    line.Y2 = 0;
                    line.VerticalAlignment = VerticalAlignment.Center;
                    Label lbltitle = new Label();
                    lbltitle.Foreground = new SolidColorBrush(Color.FromRgb(173, 177, 180));
                    lbltitle.Content = ls.Title;
                    lbltitle.VerticalAlignment = VerticalAlignment.Center;
                    lbltitle.HorizontalAlignment = HorizontalAlignment.Left;
                    title.Children.Add(line);
                    title.Children.Add(lbltitle);
                }
            }
            catch (Exception ex)
            {
                // Any failure while drawing is reported here, and whatever was already added to
                // the panels stays on screen.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Removes only the first element tagged as a tooltip, which is the label
        /// Ellipse_MouseEnter adds on hover.
        /// </summary>
        private void Ellipse_MouseLeave(object sender, MouseEventArgs e)
        {
            FrameworkElement label = null;
            foreach (FrameworkElement element in canvas.Children)
            {
                if (element != null && element.Tag != null && element.Tag.ToString() == "ellipseTips")
                {
                    label = element;
                    break;
                }
            }
            if (label != null)
                canvas.Children.Remove(label);

        }

        private void Ellipse_MouseEnter(object sender, MouseEventArgs e)
        {
            Ellipse dragEllipse = sender as Ellipse;
            if (dragEllipse != null)
            {
                // The canvas position is the dot's top-left corner, so half its height is added
                // back below to get the centre.
                double x = Canvas.GetLeft(dragEllipse);
                double y = Canvas.GetTop(dragEllipse);
                // Inverse of the DrawChart mapping. Example: centre y 150 with top 30, height 240
                // and range 100 to 30 gives 100 − 120 / 240 · 70 = 65.
                double lblY = newMaxValue - (y + 0.5 * dragEllipse.Height - rectangleTop) / rectangleHeight * (newMaxValue - newMinValue);
                Label labelLAdsaf = new Label();
                // The tag lets Ellipse_MouseLeave find this label again among the canvas children.
                labelLAdsaf.Tag = "ellipseTips";
                labelLAdsaf.Foreground = new SolidColorBrush(Color.FromRgb(173, 177, 180));
                labelLAdsaf.Content = string.Format("{0}", lblY);
                labelLAdsaf.VerticalAlignment = VerticalAlignment.Center;
                labelLAdsaf.HorizontalAlignment = HorizontalAlignment.Center;
                Canvas.SetLeft(labelLAdsaf, x + 10);
                Canvas.SetTop(labelLAdsaf, y + 10);
                canvas.Children.Add(labelLAdsaf);
            }
        }

        /// <summary>
        /// Draws a fixed placeholder chart: the same frame as DrawChart with 5 rows, 6 columns,
        /// labels reading 0.0, a flat blue line along the bottom and one fixed legend entry. While
        /// the control has no size it returns without clearing anything. It sets none of the fields
        /// the hover handler reads.
        /// </summary>
        public void Init()
        {
            try
            {
                double canvasWidth = this.ActualWidth;
                double canvasHeight = this.ActualHeight;
                if (canvasWidth == 0 || canvasHeight == 0)
                    return;
                title.Children.Clear();
                canvas.Width = canvasWidth;
                canvas.Height = canvasHeight;
                canvas.Children.Clear();
                Rectangle rectangle = new Rectangle();
                Canvas.SetLeft(rectangle, rectangleLeft);
                Canvas.SetTop(rectangle, rectangleTop);
                rectangle.Width = canvasWidth - (rectangleLeft + 20);
                rectangle.Height = canvasHeight - rectangleTop * 2;
                rectangle.Stroke = new SolidColorBrush(Color.FromRgb(251, 252, 254));
                rectangle.StrokeThickness = 2;
                canvas.Children.Add(rectangle);

                // The fixed layout follows the DrawChart rules: 5 rows give 4 inner lines and 6
                // labels, and 6 columns give 5 inner lines and 7 labels.
                double heightXSeparator = rectangle.Height / 5;
                Label labelY = new Label();
                labelY.Foreground = new SolidColorBrush(Color.FromRgb(173, 177, 180));
                labelY.Content = "Y";
                labelY.VerticalAlignment = VerticalAlignment.Center;
                labelY.HorizontalAlignment = HorizontalAlignment.Right;
                Canvas.SetTop(labelY, rectangleTop - 30);
                Canvas.SetLeft(labelY, rectangleLeft - 10);
                canvas.Children.Add(labelY);

                for (int i = 0; i < 4; i++)
                {
                    Polyline polyline = new Polyline();
                    polyline.Points.Add(new Point(rectangleLeft, rectangleTop + heightXSeparator * (i + 1)));
                    polyline.Points.Add(new Point(rectangleLeft + rectangle.Width, rectangleTop + heightXSeparator * (i + 1)));
                    polyline.Stroke = new SolidColorBrush(Color.FromRgb(251, 252, 254));
                    polyline.StrokeThickness = 2;
                    polyline.StrokeDashArray = new DoubleCollection() { 5, 3 };
                    canvas.Children.Add(polyline);
                }

                for (int i = 0; i < 6; i++)
                {
                    Grid grid = new Grid();
                    Canvas.SetLeft(grid, rectangleLeft - 100);
                    Canvas.SetTop(grid, rectangleTop - 20 + heightXSeparator * (i));
                    grid.Width = 100;
                    grid.Height = 40;
                    Label lbltext = new Label();
                    lbltext.Foreground = new SolidColorBrush(Color.FromRgb(173, 177, 180));
                    lbltext.Content = "0.0";
                    lbltext.VerticalAlignment = VerticalAlignment.Center;
                    lbltext.HorizontalAlignment = HorizontalAlignment.Right;
                    grid.Children.Add(lbltext);
                    canvas.Children.Add(grid);

                }

                double widthXSeparator = rectangle.Width / 6;
                for (int i = 0; i < 5; i++)
                {
                    Polyline polyline = new Polyline();
                    polyline.Points.Add(new Point(rectangleLeft + widthXSeparator * (i + 1), rectangleTop));
                    polyline.Points.Add(new Point(rectangleLeft + widthXSeparator * (i + 1), rectangleTop + rectangle.Height));
                    polyline.Stroke = new SolidColorBrush(Color.FromRgb(251, 252, 254));
                    polyline.StrokeThickness = 2;
                    polyline.StrokeDashArray = new DoubleCollection() { 5, 3 };
                    canvas.Children.Add(polyline);
                }

                for (int i = 0; i < 7; i++)
                {
                    Label labelLAdsaf = new Label();
                    Canvas.SetLeft(labelLAdsaf, rectangleLeft - 70);
                    Canvas.SetTop(labelLAdsaf, rectangleTop + rectangle.Height);
                    labelLAdsaf.Foreground = new SolidColorBrush(Color.FromRgb(173, 177, 180));
                    labelLAdsaf.Content = "0.0";
                    labelLAdsaf.HorizontalContentAlignment = HorizontalAlignment.Right;
                    labelLAdsaf.Width = 87 + widthXSeparator * i;
                    canvas.Children.Add(labelLAdsaf);
                }

                // The placeholder series is a flat line along the frame bottom.
                Polyline polyline1 = new Polyline();
                polyline1.Stroke = new SolidColorBrush(Colors.Blue);
                polyline1.StrokeThickness = 1;
                polyline1.StrokeStartLineCap = PenLineCap.Round;
                polyline1.StrokeEndLineCap = PenLineCap.Round;
                polyline1.StrokeLineJoin = PenLineJoin.Round;
                polyline1.Points.Add(new Point(rectangleLeft, rectangle.Height + rectangleTop));
                polyline1.Points.Add(new Point(rectangleLeft + rectangle.Width, rectangle.Height + rectangleTop));
                canvas.Children.Add(polyline1);


                Line line = new Line();
                line.Stroke = new SolidColorBrush(Colors.Blue);
                line.X1 = 0;
                line.Y1 = 0;
                line.X2 = 10;
                line.Y2 = 0;
                line.VerticalAlignment = VerticalAlignment.Center;
                Label lbltitle = new Label();
                lbltitle.Foreground = new SolidColorBrush(Color.FromRgb(173, 177, 180));
                lbltitle.Content = "标题1";
                lbltitle.VerticalAlignment = VerticalAlignment.Center;
                lbltitle.HorizontalAlignment = HorizontalAlignment.Left;
                title.Children.Add(line);
                title.Children.Add(lbltitle);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
