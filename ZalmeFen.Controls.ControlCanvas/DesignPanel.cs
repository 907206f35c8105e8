/*
 * Stacks an image and a transparent canvas in one grid, so overlay coordinates match the shown
 * image, and rebuilds every overlay element from scratch in Redraw whenever a property, the shape
 * collection, a size or the mouse changes. Shapes are kept in image pixels; ToImage and ToShown
 * convert with WidthRatio and HeightRatio. A left-button press either picks a drawn shape for
 * moving, found through the Tag that Draw sets, or starts a new shape. Mouse moves stretch or
 * shift it, and button up commits it through FinishDrawing. Picking and committing raise
 * ReportItemSelected, and circles raise their own finish events.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using ZalmeFen.Controls.ControlCanvas.Model;

namespace ZalmeFen.Controls.ControlCanvas.DrawingControl
{
    /// <summary>
    /// An image surface: it shows Source, draws over it the cross-hair, the virtual lines, the rulers
    /// and the shapes of Shapes, lets the user drag out a shape of SelectedReportItemType (or move a
    /// drawn one) and reports the mouse position in image pixels.
    /// </summary>
    public class DesignPanel : UserControl
    {
        /// <summary>
        /// The type of the default value decides each property's type, so the casts in the wrappers
        /// below must match it: IsVirtualPix and IsImagePix are Visibility, and CameraID is string
        /// because of the null cast.
        /// </summary>
        public static readonly DependencyProperty IsCrossingLineVisibleProperty = Register(nameof(IsCrossingLineVisible), false);
        public static readonly DependencyProperty IsVirtualPixProperty = Register(nameof(IsVirtualPix), Visibility.Collapsed);
        public static readonly DependencyProperty IsCrossingLineSolidProperty = Register(nameof(IsCrossingLineSolid), true);
        public static readonly DependencyProperty IsShowRulerProperty = Register(nameof(IsShowRuler), false);
        public static readonly DependencyProperty CameraIDProperty = Register(nameof(CameraID), (string)null);
        public static readonly DependencyProperty IsCenterScalingProperty = Register(nameof(IsCenterScaling), true);
        public static readonly DependencyProperty IsImagePixProperty = Register(nameof(IsImagePix), Visibility.Visible);

        /// <summary>
        /// The camera controls take these properties over (AddOwner) and hand their values down to
        /// the panel by inheritance.
        /// </summary>
        private static DependencyProperty Register<T>(string name, T value)
        {
            // The change callback redraws on every change, including values inherited from an
            // ancestor.
            return DependencyProperty.Register(name, typeof(T), typeof(DesignPanel), new FrameworkPropertyMetadata(value, FrameworkPropertyMetadataOptions.Inherits, (d, e) => ((DesignPanel)d).Redraw()));
        }

        /// <summary>
        /// The overlay the marks and shapes are drawn on, laid exactly over the shown image.
        /// </summary>
        public Canvas bodyCanvas;

        /// <summary>
        /// Redraw sets this grid's alignment away from Stretch, so it shrinks to the image, and the
        /// canvas in the same cell covers only the image area.
        /// </summary>
        private readonly Grid imageHost = new Grid();
        private readonly Image image = new Image { Stretch = Stretch.Uniform };
        /// <summary>
        /// Not hit-testable, so clicks on the text pass through to the canvas beneath.
        /// </summary>
        private readonly TextBlock info = new TextBlock { Foreground = Brushes.Yellow, Margin = new Thickness(4), IsHitTestVisible = false };
        private ObservableCollection<PrimShape> shapes;
        /// <summary>
        /// drawing is the shape being dragged out and not yet in Shapes; selected is the last
        /// picked or committed shape, stroked orange.
        /// </summary>
        private PrimShape drawing, selected;
        /// <summary>
        /// In image pixels; while moving it is reset on each move, so each move adds only the new
        /// offset.
        /// </summary>
        private Point dragStart;
        private bool moving;
        private string importFile;
        /// <summary>
        /// Clear does not reset this counter, so Ids are not reused after clearing.
        /// </summary>
        private int shapeCount;

        public DesignPanel()
        {
            // A transparent background, unlike a null one, lets empty canvas areas receive mouse
            // events; clipping keeps overlay lines inside the image.
            bodyCanvas = new Canvas { Background = Brushes.Transparent, ClipToBounds = true };
            imageHost.Children.Add(image);
            // Added after the image, so the canvas lies on top and gets the clicks.
            imageHost.Children.Add(bodyCanvas);
            var root = new Grid { Background = Brushes.Black };
            root.Children.Add(imageHost);
            root.Children.Add(info);
            Content = root;
            // Assigned after bodyCanvas exists, so the Redraw in the setter draws.
            Shapes = new ObservableCollection<PrimShape>();
            bodyCanvas.MouseLeftButtonDown += Canvas_MouseLeftButtonDown;
            bodyCanvas.MouseMove += Canvas_MouseMove;
            bodyCanvas.MouseLeftButtonUp += Canvas_MouseLeftButtonUp;
            // Overlay coordinates are in shown pixels, so any resize of the panel or the image
            // needs a rebuild.
            SizeChanged += (s, e) => Redraw();
            image.SizeChanged += (s, e) => Redraw();
        }

        public bool IsCrossingLineVisible { get => (bool)GetValue(IsCrossingLineVisibleProperty); set => SetValue(IsCrossingLineVisibleProperty, value); }
        public Visibility IsVirtualPix { get => (Visibility)GetValue(IsVirtualPixProperty); set => SetValue(IsVirtualPixProperty, value); }
        public bool IsCrossingLineSolid { get => (bool)GetValue(IsCrossingLineSolidProperty); set => SetValue(IsCrossingLineSolidProperty, value); }
        public bool IsShowRuler { get => (bool)GetValue(IsShowRulerProperty); set => SetValue(IsShowRulerProperty, value); }
        public string CameraID { get => (string)GetValue(CameraIDProperty); set => SetValue(CameraIDProperty, value); }
        public bool IsCenterScaling { get => (bool)GetValue(IsCenterScalingProperty); set => SetValue(IsCenterScalingProperty, value); }
        public Visibility IsImagePix { get => (Visibility)GetValue(IsImagePixProperty); set => SetValue(IsImagePixProperty, value); }

        /// <summary>
        /// Plain fields, not dependency properties: they are neither inherited nor bindable, and
        /// each setter redraws itself.
        /// </summary>
        private Brush crossingLineColor = Brushes.Red, parallelVirtualLineColor = Brushes.LimeGreen, fillColor = Brushes.Transparent;
        private bool isShowContext = true, isShowSolidLine = true, drawInConcurrency = true, solidShape;
        private double shapeThickness = 1, motorX, motorY, motorZ, virtualHeight, virtualWidth;
        private Visibility verticalVisibility = Visibility.Visible, horizontalVisibility = Visibility.Visible;

        public Brush CrossingLineColor { get => crossingLineColor; set { crossingLineColor = value; Redraw(); } }
        public Brush ParallelVirtualLineColor { get => parallelVirtualLineColor; set { parallelVirtualLineColor = value; Redraw(); } }
        public Brush FillColor { get => fillColor; set { fillColor = value; Redraw(); } }
        public bool IsShowContext { get => isShowContext; set { isShowContext = value; Redraw(); } }
        public bool IsShowSolidLine { get => isShowSolidLine; set { isShowSolidLine = value; Redraw(); } }

        /// <summary>
        /// When false a new shape replaces the drawn ones.
        /// </summary>
        public bool DrawInConcurrency { get => drawInConcurrency; set => drawInConcurrency = value; }

        /// <summary>
        /// Shapes are filled with FillColor.
        /// </summary>
        public bool SolidShape { get => solidShape; set { solidShape = value; Redraw(); } }
        public double ShapeThickness { get => shapeThickness; set { shapeThickness = value; Redraw(); } }
        public double MotorX { get => motorX; set { motorX = value; Redraw(); } }
        public double MotorY { get => motorY; set { motorY = value; Redraw(); } }
        public double MotorZ { get => motorZ; set { motorZ = value; Redraw(); } }

        /// <summary>
        /// Spacing of the virtual lines around the centre, in image pixels.
        /// </summary>
        public double VirtualHeight { get => virtualHeight; set { virtualHeight = value; Redraw(); } }
        public double VirtualWidth { get => virtualWidth; set { virtualWidth = value; Redraw(); } }
        public Visibility VerticalVisibility { get => verticalVisibility; set { verticalVisibility = value; Redraw(); } }
        public Visibility HorizontalVisibility { get => horizontalVisibility; set { horizontalVisibility = value; Redraw(); } }

        /// <summary>
        /// Not redrawn on change; it is read at the next button press.
        /// </summary>
        public DrawingReportItem SelectedReportItemType { get; set; } = DrawingReportItem.Rect;

        public ObservableCollection<object> Items { get; set; } = new ObservableCollection<object>();

        /// <summary>
        /// Image pixels per shown pixel, across and down.
        /// </summary>
        public double WidthRatio => image.ActualWidth > 0 && image.Source is BitmapSource b ? b.PixelWidth / image.ActualWidth : 1;
        /// <summary>
        /// Example: a 1000-pixel-high bitmap shown 250 high gives 4, so a shown y of 50 maps to
        /// image y 200. With no BitmapSource, or before layout, it is 1 and coordinates pass
        /// unchanged.
        /// </summary>
        public double HeightRatio => image.ActualHeight > 0 && image.Source is BitmapSource b ? b.PixelHeight / image.ActualHeight : 1;

        /// <summary>
        /// Last mouse position over the image, in image pixels.
        /// </summary>
        public double MouseX { get; private set; }
        /// <summary>
        /// Updated only by mouse moves over the canvas.
        /// </summary>
        public double MouseY { get; private set; }

        public ImageSource Source
        {
            get => image.Source;
            set
            {
                // No redraw here; the image's SizeChanged handler rebuilds the overlay when the
                // new source changes the shown size.
                image.Source = value;
                OnSourceChange?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Setting a file shows the image it holds.
        /// </summary>
        public string ImportFile
        {
            get => importFile;
            set
            {
                importFile = value;
                // A null or empty value keeps the current Source; relative paths are accepted.
                if (!string.IsNullOrEmpty(value)) Source = new BitmapImage(new Uri(value, UriKind.RelativeOrAbsolute));
            }
        }

        public ObservableCollection<PrimShape> Shapes
        {
            get => shapes;
            set
            {
                // Unsubscribing keeps the old collection from redrawing this panel; a null value
                // becomes an empty collection.
                if (shapes != null) shapes.CollectionChanged -= Shapes_CollectionChanged;
                shapes = value ?? new ObservableCollection<PrimShape>();
                shapes.CollectionChanged += Shapes_CollectionChanged;
                Redraw();
            }
        }

        public event ReportItemSelectedEvent ReportItemSelected;
        public event EventHandler OnSourceChange;
        /// <summary>
        /// Raised on each canvas mouse move after MouseX and MouseY are updated; declared new
        /// because the name hides the inherited OnMouseMove member.
        /// </summary>
        public new event EventHandler OnMouseMove;
        public event EventHandler CircleMoveFinish;
        public event EventHandler CircleDrawFinish;

        /// <summary>
        /// Removes every drawn shape.
        /// </summary>
        public void Clear()
        {
            // The collection's change event redraws, so no explicit Redraw is needed.
            selected = null;
            Shapes.Clear();
        }

        public void DeleteSelectedShapes()
        {
            // The removal redraws through the collection event; selected is cleared even if
            // nothing was selected.
            if (selected != null) Shapes.Remove(selected);
            selected = null;
        }

        /// <summary>
        /// Shows the cross-hair through the centre.
        /// </summary>
        public void AddLine_Click(object sender, RoutedEventArgs e)
        {
            // The property callback redraws only when the value changes; the call below covers the
            // case where it was already true.
            IsCrossingLineVisible = true;
            Redraw();
        }

        private void Shapes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Redraw();

        private Point ToImage(Point shown) => new Point(shown.X * WidthRatio, shown.Y * HeightRatio);

        private Point ToShown(double x, double y) => new Point(x / WidthRatio, y / HeightRatio);

        private void Canvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The press point is converted to image pixels, the unit shapes are stored in.
            var at = ToImage(e.GetPosition(bodyCanvas));
            dragStart = at;
            // Only shape elements carry a PrimShape Tag, and helper lines and labels are not
            // hit-testable, so a hit here is always a drawn shape; hitting one takes priority over
            // starting a new one.
            if ((e.OriginalSource as FrameworkElement)?.Tag is PrimShape hit)
            {
                selected = hit;
                moving = true;
                ReportItemSelected?.Invoke(new ShapeItem(hit), new SelectedItemEventArgs(hit));
            }
            else if (SelectedReportItemType != DrawingReportItem.Pixel)
            {
                // With DrawInConcurrency off, the old shapes go at the press, before the new one
                // exists.
                if (!DrawInConcurrency) Shapes.Clear();
                // The shape starts with zero size at the press point; the prefix increment makes
                // the first Id "Shape1".
                drawing = new PrimShape { Id = "Shape" + (++shapeCount), Type = SelectedReportItemType, X = at.X, Y = at.Y, X2 = at.X, Y2 = at.Y };
                // Points commit at once, so the button-up finds drawing null and does not add them
                // twice. In Pixel mode no shape starts at all.
                if (drawing.Type == DrawingReportItem.Point) FinishDrawing();
            }
            // Capture keeps moves and the button-up on this canvas even when the mouse leaves it;
            // the button-up releases it.
            bodyCanvas.CaptureMouse();
        }

        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            var at = ToImage(e.GetPosition(bodyCanvas));
            MouseX = at.X;
            MouseY = at.Y;
            OnMouseMove?.Invoke(this, EventArgs.Empty);
            // A shape being drawn takes priority over moving a picked one.
            if (drawing != null)
            {
                drawing.X2 = at.X;
                drawing.Y2 = at.Y;
                Redraw();
            }
            else if (moving && selected != null && e.LeftButton == MouseButtonState.Pressed)
            {
                // Example: dragStart (100, 50) and the mouse at (104, 47) shift both corners by
                // (4, -3), so the size is kept.
                double dx = at.X - dragStart.X, dy = at.Y - dragStart.Y;
                selected.X += dx; selected.X2 += dx; selected.Y += dy; selected.Y2 += dy;
                dragStart = at;
                Redraw();
            }
            else if (IsImagePix == Visibility.Visible || IsShowContext)
            {
                Redraw();
            }
        }

        private void Canvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            bodyCanvas.ReleaseMouseCapture();
            if (drawing != null) FinishDrawing();
            else if (moving && selected?.Type == DrawingReportItem.Circle) CircleMoveFinish?.Invoke(this, EventArgs.Empty);
            moving = false;
        }

        private void FinishDrawing()
        {
            var shape = drawing;
            // Cleared before Add, because Add's collection event redraws and would otherwise draw
            // the shape twice, from Shapes and from drawing.
            drawing = null;
            Shapes.Add(shape);
            selected = shape;
            ReportItemSelected?.Invoke(new ShapeItem(shape), new SelectedItemEventArgs(shape));
            if (shape.Type == DrawingReportItem.Circle) CircleDrawFinish?.Invoke(this, EventArgs.Empty);
        }

        private void Line(double x1, double y1, double x2, double y2, Brush brush, bool solid)
        {
            // Not hit-testable, so clicks on helper lines fall through to the canvas and are never
            // taken for shapes.
            bodyCanvas.Children.Add(new Line { X1 = x1, Y1 = y1, X2 = x2, Y2 = y2, Stroke = brush, StrokeThickness = 1, StrokeDashArray = solid ? null : new DoubleCollection { 4, 4 }, IsHitTestVisible = false });
        }

        private void Text(string text, double x, double y)
        {
            var label = new TextBlock { Text = text, Foreground = Brushes.Yellow, FontSize = 10, IsHitTestVisible = false };
            Canvas.SetLeft(label, x);
            Canvas.SetTop(label, y);
            bodyCanvas.Children.Add(label);
        }

        /// <summary>
        /// Rebuilds the overlay from the current state.
        /// </summary>
        private void Redraw()
        {
            // Property callbacks can run before the constructor has built the canvas.
            if (bodyCanvas == null) return;
            imageHost.HorizontalAlignment = IsCenterScaling ? HorizontalAlignment.Center : HorizontalAlignment.Left;
            imageHost.VerticalAlignment = IsCenterScaling ? VerticalAlignment.Center : VerticalAlignment.Top;
            // The whole overlay is rebuilt on each call, so its cost grows with the number of
            // shapes.
            bodyCanvas.Children.Clear();
            // Before the image is laid out, the panel's own size is used.
            double w = image.ActualWidth > 0 ? image.ActualWidth : ActualWidth, h = image.ActualHeight > 0 ? image.ActualHeight : ActualHeight;
            if (IsCrossingLineVisible)
            {
                Line(w / 2, 0, w / 2, h, CrossingLineColor, IsCrossingLineSolid);
                Line(0, h / 2, w, h / 2, CrossingLineColor, IsCrossingLineSolid);
            }
            if (IsVirtualPix == Visibility.Visible)
            {
                // Example: VirtualWidth 200 image pixels with WidthRatio 4 gives dx 25, so the
                // lines stand 25 shown pixels either side of the centre, 200 image pixels apart.
                double dx = VirtualWidth / WidthRatio / 2, dy = VirtualHeight / HeightRatio / 2;
                // Zero or negative spacing draws no lines.
                if (VerticalVisibility == Visibility.Visible && dx > 0)
                {
                    Line(w / 2 - dx, 0, w / 2 - dx, h, ParallelVirtualLineColor, false);
                    Line(w / 2 + dx, 0, w / 2 + dx, h, ParallelVirtualLineColor, false);
                }
                if (HorizontalVisibility == Visibility.Visible && dy > 0)
                {
                    Line(0, h / 2 - dy, w, h / 2 - dy, ParallelVirtualLineColor, false);
                    Line(0, h / 2 + dy, w, h / 2 + dy, ParallelVirtualLineColor, false);
                }
            }
            if (IsShowRuler)
            {
                // There are eleven ticks at tenths of each side; ticks 0, 5 and 10 are 12 long and
                // the others 6. Example: w 500 and WidthRatio 4 put a label "1000" near x 250, and
                // labels appear on the top ruler only.
                for (int i = 0; i <= 10; i++)
                {
                    Line(w * i / 10, 0, w * i / 10, i % 5 == 0 ? 12 : 6, Brushes.White, true);
                    Line(0, h * i / 10, i % 5 == 0 ? 12 : 6, h * i / 10, Brushes.White, true);
                    if (i % 5 == 0 && i > 0) Text((w * i / 10 * WidthRatio).ToString("0", CultureInfo.InvariantCulture), w * i / 10 - 24, 12);
                }
            }
            // The shape being drawn comes last, so it lies on top.
            foreach (var shape in Shapes.Concat(drawing == null ? Enumerable.Empty<PrimShape>() : new[] { drawing }))
            {
                bodyCanvas.Children.Add(Draw(shape));
            }
            var lines = new System.Collections.Generic.List<string>();
            if (IsImagePix == Visibility.Visible) lines.Add(string.Format(CultureInfo.InvariantCulture, "X {0:0} Y {1:0} px", MouseX, MouseY));
            if (IsShowContext) lines.Add(string.Format(CultureInfo.InvariantCulture, "{0} X {1:0.###} Y {2:0.###} Z {3:0.###}", CameraID, MotorX, MotorY, MotorZ));
            info.Text = string.Join("\n", lines);
        }

        private Shape Draw(PrimShape shape)
        {
            // Min and max corners give non-negative sizes whatever the drag direction: a drag from
            // (300, 200) back to (100, 50) still yields a box from (100, 50) to (300, 200).
            var a = ToShown(Math.Min(shape.X, shape.X2), Math.Min(shape.Y, shape.Y2));
            var b = ToShown(Math.Max(shape.X, shape.X2), Math.Max(shape.Y, shape.Y2));
            Shape element;
            switch (shape.Type)
            {
                case DrawingReportItem.Line:
                    // Lines use the real endpoints, not the sorted corners, so their direction is
                    // kept.
                    var from = ToShown(shape.X, shape.Y);
                    var to = ToShown(shape.X2, shape.Y2);
                    element = new Line { X1 = from.X, Y1 = from.Y, X2 = to.X, Y2 = to.Y };
                    break;
                case DrawingReportItem.Point:
                    element = new Ellipse { Width = 6, Height = 6 };
                    // A point is a fixed 6-pixel dot; its X equals X2, so a is the point, and the
                    // offset centres the dot on it.
                    a.Offset(-3, -3);
                    break;
                case DrawingReportItem.Circle:
                    element = new Ellipse { Width = b.X - a.X, Height = b.Y - a.Y };
                    break;
                default:
                    element = new Rectangle { Width = b.X - a.X, Height = b.Y - a.Y };
                    break;
            }
            // Lines place themselves through their own coordinates.
            if (!(element is Line))
            {
                Canvas.SetLeft(element, a.X);
                Canvas.SetTop(element, a.Y);
            }
            element.Stroke = shape == selected ? Brushes.Orange : ParallelVirtualLineColor;
            element.StrokeThickness = ShapeThickness;
            element.StrokeDashArray = IsShowSolidLine ? null : new DoubleCollection { 4, 4 };
            // Points are always filled with FillColor; with the default transparent fill they show
            // only their outline.
            element.Fill = SolidShape || shape.Type == DrawingReportItem.Point ? FillColor : Brushes.Transparent;
            // This Tag is what the button-press handler reads to pick the shape.
            element.Tag = shape;
            return element;
        }

        /// <summary>
        /// The selected shape, as the sender of ReportItemSelected.
        /// </summary>
        private sealed class ShapeItem : IReportItemControl
        {
            public ShapeItem(PrimShape shape)
            {
                // The Id is copied now, so later changes to the shape's Id are not seen.
                ID = shape.Id;
            }

            public string ID { get; }
        }
    }
}
