using ZalmeFen.Controls.ControlCanvas.DrawingControl;

namespace ZalmeFen.Controls.ControlCanvas.Model
{
    /// <summary>
    /// A shape drawn on the image, in image pixels: a point, a line from (X, Y) to (X2, Y2), or the
    /// rectangle or circle inside (X, Y)-(X2, Y2).
    /// </summary>
    public class PrimShape
    {
        public string Id { get; set; }

        public DrawingReportItem Type { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public double X2 { get; set; }

        public double Y2 { get; set; }
    }
}

namespace ZalmeFen.Controls.ControlCanvas.DrawingControl
{
    /// <summary>
    /// What a drag on the panel draws; Pixel reports the clicked pixel.
    /// </summary>
    public enum DrawingReportItem
    {
        Point,
        Line,
        Rect,
        Circle,
        Pixel,
    }

    /// <summary>
    /// Converts a length in millimetres to image pixels.
    /// </summary>
    public delegate double GetConvertValue(double input);

    /// <summary>
    /// A selectable item of the panel, known by its shape's ID.
    /// </summary>
    public interface IReportItemControl
    {
        string ID { get; }
    }

    public class SelectedItemEventArgs : System.EventArgs
    {
        public SelectedItemEventArgs(Model.PrimShape shape)
        {
            Shape = shape;
        }

        public Model.PrimShape Shape { get; }
    }

    public delegate void ReportItemSelectedEvent(object sender, SelectedItemEventArgs e);
}
