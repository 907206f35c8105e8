/*
 * Declares the operations a concrete factory must implement to build each kind of mark element,
 * each returned as an IMarkElement typed by its element class. Callers can then build elements
 * through this base without knowing which implementation is in use.
 */
namespace ZalmeFen.Device.Scan
{
    public abstract class AbstractMarkElementFactory
    {
        public abstract IMarkElement<MarkWriteDigital> CreateWriteDigital(int typeId, int portValue);
        public abstract IMarkElement<MarkDot> CreateDot(double x, double y, double z, int durationOfStay);
        public abstract IMarkElement<MarkLine> CreateLine(double startX, double startY, double startZ, double endX, double endY, double endZ);
        public abstract IMarkElement<MarkDelay> CreateDelay(int sleepTime);
        /// <summary>
        /// A polyline is built in steps: CreatePolylineStart returns the element, CreatePolylineAdd
        /// appends points to it by reference and CreatePolylineEnd finishes it, and the two later
        /// calls report success as a bool.
        /// </summary>
        public abstract IMarkElement<MarkPolyLine> CreatePolylineStart(double startX, double startY, double startZ);
        public abstract bool CreatePolylineAdd(ref IMarkElement<MarkPolyLine> markElement, double x, double y, double z);
        public abstract bool CreatePolylineEnd(ref IMarkElement<MarkPolyLine> markElement, double elevationToAddToExistingElevation = 0.0);
        public abstract IMarkElement<MarkEllipticalArc> CreateEllipticalArc();
        public abstract IMarkElement<MarkHatch> CreateHatch();
        public abstract IMarkElement<MarkPathText> CreatePathText();
        public abstract IMarkElement<MarkBarcode> CreateBarcode();
        public abstract IMarkElement<MarkLogo> CreateLogo();
        public abstract IMarkElement<MarkBezierPath> CreateBezierPath();
        public abstract IMarkElement<MarkPath> CreatePath();
        public abstract IMarkElement<MarkGroup> CreateGroup();

        public abstract IMarkElement<MarkLine> CreateRectangularArray();

        public abstract IMarkElement<MarkPolarArray> CreatePolarArray();

        public abstract IMarkElement Create1248();
        public abstract IMarkElement Create1249();
    }
}
